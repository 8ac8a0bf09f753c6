/*
 * Holds one diagnostic trouble code that XmlSerializer reads from or writes to XML, each value a
 * string attribute named after its property. Nothing here parses or checks the values, so numbers
 * such as the FMI or the occurrence count stay text until a consumer converts them. IsActive is
 * computed and not serialized, and the comparison is exact and case-sensitive, so a status of
 * active or ACTIVE counts as inactive.
 */
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class DTCNode
    {
        private string timestamp;
        private string dtcModuleAddress;
        private string dtcDescription;
        private string dtcFmi;
        private string dtcFmiDescription;
        private string dtcFtb;
        private string dtcFtbDescription;
        private string dtcStatus;
        private string dtcStatusFlag;
        private string dtcId;
        private string dtcOccurrences;

        /// <summary>
        /// Attribute names come from the property names, not the fields, so renaming a property
        /// changes the XML format, and files written before the change no longer fill it.
        /// </summary>
        [XmlAttribute]
        public string Timestamp { get { return this.timestamp; } set { this.timestamp = value; } }

        [XmlAttribute]
        public string ModuleAddress { get { return this.dtcModuleAddress; } set { this.dtcModuleAddress = value; } }

        [XmlAttribute]
        public string DtcDescription { get { return this.dtcDescription; } set { this.dtcDescription = value; } }

        [XmlAttribute]
        public string FMI { get { return this.dtcFmi; } set { this.dtcFmi = value; } }

        [XmlAttribute]
        public string FmiDescription { get { return this.dtcFmiDescription; } set { this.dtcFmiDescription = value; } }

        [XmlAttribute]
        public string FTB { get { return this.dtcFtb; } set { this.dtcFtb = value; } }

        [XmlAttribute]
        public string FtbDescription { get { return this.dtcFtbDescription; } set { this.dtcFtbDescription = value; } }

        [XmlAttribute]
        public string Status { get { return this.dtcStatus; } set { this.dtcStatus = value; } }

        [XmlAttribute]
        public string StatusFlag { get { return this.dtcStatusFlag; } set { this.dtcStatusFlag = value; } }

        [XmlAttribute]
        public string ID { get { return this.dtcId; } set { this.dtcId = value; } }

        /// <summary>
        /// Kept as text, so a count that is not a number reads in without error here.
        /// </summary>
        [XmlAttribute]
        public string Occurrences { get { return this.dtcOccurrences; } set { this.dtcOccurrences = value; } }
    
        /// <summary>
        /// Active codes are written with the status "Active".
        /// </summary>
        [XmlIgnore]
        public bool IsActive => Status == "Active";
    }
}
