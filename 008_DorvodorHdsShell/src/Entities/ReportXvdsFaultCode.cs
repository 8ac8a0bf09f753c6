/*
 * Flattened fault code for reports. ReportXvdsModule copies each source fault into one of these,
 * turning the wrapped source values into plain strings and integers.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    public class ReportXvdsFaultCode
    {
        private string description;
        private string id;
        private string flashCode;
        private int fmi;
        private string fmiDescription;
        private string ftb;
        private string ftbDescription;
        private string idType;
        private bool isActive;
        private int occurrences;
        private string status;

        public string Description { get { return this.description; } set { this.description = value; } }
        public string Id { get { return this.id; } set { this.id = value; } }
        public string FlashCode { get { return this.flashCode; } set { this.flashCode = value; } }
        /// <summary>
        /// Filled by parsing the source FMI text. Text that is not an integer becomes 0, so 0 can
        /// mean either zero or unreadable.
        /// </summary>
        public int Fmi { get { return this.fmi; } set { this.fmi = value; } }
        public string FmiDescription { get { return this.fmiDescription; } set { this.fmiDescription = value; } }
        public string Ftb { get { return this.ftb; } set { this.ftb = value; } }
        public string FtbDescription { get { return this.ftbDescription; } set { this.ftbDescription = value; } }
        public string IdType { get { return this.idType; } set { this.idType = value; } }
        /// <summary>
        /// ReportXvdsModule counts active and inactive codes from this flag alone, not from Status.
        /// </summary>
        public bool IsActive { get { return this.isActive; } set { this.isActive = value; } }
        /// <summary>
        /// Parsed the same way as Fmi, so unreadable text is stored as 0.
        /// </summary>
        public int Occurrences { get { return this.occurrences; } set { this.occurrences = value; } }
        public string Status { get { return this.status; } set { this.status = value; } }
    }
}
