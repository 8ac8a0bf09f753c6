/*
 * Holds one after-treatment history entry as seven datapoints: ECM time, starting and ending DPF
 * soot load, starting DOC intake temperature, and the peak DPF intake and outlet temperatures and
 * differential pressure. The values are fixed when the entry is built.
 */
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class AftHistoryRecordModel
    {
        public AftHistoryRecordModel(
            DatapointModel ecmTime,
            DatapointModel startingDpfSootLoad,
            DatapointModel endingDpfSootLoad,
            DatapointModel startingDocIntakeTemp,
            DatapointModel maxDpfIntakeTemp,
            DatapointModel maxDpfOutletTemp,
            DatapointModel maxDpfDiffPressure)
        {
            EcmTime = ecmTime;
            StartingDpfSootLoad = startingDpfSootLoad;
            EndingDpfSootLoad = endingDpfSootLoad;
            StartingDocIntakeTemp = startingDocIntakeTemp;
            MaxDpfIntakeTemp = maxDpfIntakeTemp;
            MaxDpfOutletTemp = maxDpfOutletTemp;
            MaxDpfDiffPressure = maxDpfDiffPressure;
        }

        /// <summary>
        /// Private setters mean only the constructor assigns these. It does no null check, so any
        /// of them may be null.
        /// </summary>
        public DatapointModel EcmTime { get; private set; }
        public DatapointModel StartingDpfSootLoad { get; private set; }
        public DatapointModel EndingDpfSootLoad { get; private set; }
        public DatapointModel StartingDocIntakeTemp { get; private set; }
        public DatapointModel MaxDpfIntakeTemp { get; private set; }
        public DatapointModel MaxDpfOutletTemp { get; private set; }
        public DatapointModel MaxDpfDiffPressure { get; private set; }
    }
}
