using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// A module's datapoints handed at once to a handler of its datapoint-received event.
    /// </summary>
    public class DatapointsArgs : DatapointReceivedEventArgs
    {
        public DatapointsArgs() : base(null)
        {
        }

        public IList<IXvdsDatapoint> Datapoints { get; set; }
    }
}
