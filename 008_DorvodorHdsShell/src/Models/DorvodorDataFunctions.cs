using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.Models
{
    public static class DorvodorDataFunctions
    {
        /// <summary>
        /// The recorded parameter's units in the chosen unit system.
        /// </summary>
        public static string GetUnits(SnapshotParameterDetail parameterType, bool isMetric)
        {
            return isMetric ? parameterType.MetricUnits : parameterType.EnglishUnits;
        }
    }
}
