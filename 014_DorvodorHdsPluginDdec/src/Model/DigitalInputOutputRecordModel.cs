using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Ddec.Model
{
    /// <summary>
    /// This model represents the record which stores the pins and state datapoints.
    /// </summary>
    public class DigitalInputOutputRecordModel
    {
        /// <summary>
        /// Retrive or Store the pins
        /// </summary>
        public DatapointModel Pin { get; }

        /// <summary>
        /// Retrive or Store the state
        /// </summary>
        public DatapointModel State { get; }

        /// <summary>
        /// This method initializes the pin and state datapoint.
        /// </summary>
        public DigitalInputOutputRecordModel(DatapointModel pin, DatapointModel state)
        {
            Pin = pin;
            State = state;
        }
    }
}
