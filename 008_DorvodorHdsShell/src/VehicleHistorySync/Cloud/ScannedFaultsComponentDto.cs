/*
 * Groups the scanned faults of one component with its description, protocol, application name and
 * nullable source address and channel; ScannedComponentsEntryDto holds a collection of these.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ScannedFaultsComponentDto
    {
        private string description;
        private int? sourceAddress;
        private string protocol;
        private int? channel;
        private string applicationName;

        private ICollection<ScannedFaultDto> scannedFaults;
        public string Description { get; set; }
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
        public ICollection<ScannedFaultDto> ScannedFaults { get; set; }
    }
}
