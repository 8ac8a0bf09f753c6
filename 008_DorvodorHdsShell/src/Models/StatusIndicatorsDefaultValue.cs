using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A status indicator: an enumerated datapoint and the value it rests at (its first enumeration), which shows it
    /// inactive (written from its callers).
    /// </summary>
    public class StatusIndicatorsDefaultValue
    {
        public StatusIndicatorsDefaultValue(DatapointModel datapoint, string defaultValue)
        {
            Datapoint = datapoint;
            DefaultValue = defaultValue;
        }

        public DatapointModel Datapoint { get; }

        public string DefaultValue { get; }
    }
}
