/*
 * Describes one scanned component by name, protocol, application name and nullable source address
 * and channel, plus a ScannedComponentDetailDto collection that stays null until assigned.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ScannedComponentDto
    {
        private string name;
        private int? sourceAddress;
        private string protocol;
        private int? channel;
        private string applicationName;

        private ICollection<ScannedComponentDetailDto> scannedComponentDetails;
        public string Name { get; set; }
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
        public ICollection<ScannedComponentDetailDto> ScannedComponentDetails { get; set; }
    }
}
