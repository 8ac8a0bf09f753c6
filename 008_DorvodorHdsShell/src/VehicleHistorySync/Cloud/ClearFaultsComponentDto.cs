/*
 * Groups the cleared faults of one component with its description, protocol and application name;
 * ClearFaultsEntryDto holds a collection of these.
 */
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using System.Collections;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ClearFaultsComponentDto
    {
        private ICollection<ClearFaultDto> clearFaults;
        private string description;
        private int? sourceAddress;
        private string protocol;
        private int? channel;
        private string applicationName;
        public ICollection<ClearFaultDto> ClearFaults { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// SourceAddress and Channel are nullable, so null means not given rather than zero.
        /// </summary>
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
    }
}
