/*
 * Holds one scanned fault, the element type of ScannedFaultsComponentDto.ScannedFaults, as
 * settable properties with no checks; strings stay null and both flags false until assigned.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ScannedFaultDto
    {
        private string description;
        private string count;
        private bool isActive;
        private bool isPid;
        private string fmi;
        private string fmiDescription;
        private string ftb;
        private string ftbDescription;
        private string state;
        private string idType;
        private string faultIdentifier;
        private string reportingEcuProtocol;
        private string reportingEcuSourceAddress;

        public string Description { get; set; }
        /// <summary>
        /// Count is a string, so any arithmetic on it needs a parse first.
        /// </summary>
        public string Count { get; set; }
        public bool IsActive { get; set; }
        public bool IsPid { get; set; }
        public string Fmi { get; set; }
        public string FmiDescription { get; set; }
        public string Ftb { get; set; }
        public string FtbDescription { get; set; }
        public string State { get; set; }
        public string IdType { get; set; }
        public string FaultIdentifier { get; set; }
        /// <summary>
        /// This address is text, unlike the int? SourceAddress on component DTOs, so comparisons
        /// between them need a conversion.
        /// </summary>
        public string ReportingEcuProtocol { get; set; }
        public string ReportingEcuSourceAddress { get; set; }
    }
}
