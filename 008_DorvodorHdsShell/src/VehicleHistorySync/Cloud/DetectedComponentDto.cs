/*
 * Describes one detected component by name and addressing details; SourceAddress and Channel are
 * nullable, so null means not given rather than zero.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class DetectedComponentDto
    {
        private string name;
        private int? sourceAddress;
        private string protocol;
        private int? channel;
        private string applicationName;
        public string Name { get; set; }
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
    }
}
