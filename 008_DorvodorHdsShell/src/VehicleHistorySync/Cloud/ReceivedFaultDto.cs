/*
 * Holds one received fault, the element type of ReceivedFaultsComponentDto.ReceivedFaults, as
 * settable properties with no validation; strings stay null and flags false until set.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ReceivedFaultDto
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
        /// Count is kept as text, so callers parse it themselves if they need a number.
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
        /// The ECU address is a string here, while component DTOs use int? SourceAddress, so
        /// matching them needs a conversion.
        /// </summary>
        public string ReportingEcuProtocol { get; set; }
        public string ReportingEcuSourceAddress { get; set; }
    }
}
