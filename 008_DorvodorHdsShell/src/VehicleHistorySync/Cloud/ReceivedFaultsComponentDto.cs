/*
 * Groups the received faults of one component with its description, protocol and application name;
 * ReceivedFaultsEntryDto holds a collection of these.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ReceivedFaultsComponentDto
    {
        private ICollection<ReceivedFaultDto> receivedFaults;
        private string description;
        private int? sourceAddress;
        private string protocol;
        private int? channel;
        private string applicationName;

        public ICollection<ReceivedFaultDto> ReceivedFaults { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A null SourceAddress or Channel means the value was not given, not zero.
        /// </summary>
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
    }
}
