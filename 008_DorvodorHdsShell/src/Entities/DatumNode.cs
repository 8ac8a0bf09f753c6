/*
 * One named data value for XML. Every field is a string attribute, including the value and its
 * units, so numeric readings keep whatever text form they were written in.
 */
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class DatumNode
    {
        private string udi;
        private string description;
        private string value;
        private string units;
        private string mOBDEmissionsRelated;

        [XmlAttribute]
        public string UDI { get { return this.udi; } set { this.udi = value; } }

        [XmlAttribute]
        public string Description { get { return this.description; } set { this.description = value; } }

        [XmlAttribute]
        public string Value { get { return this.value; } set { this.value = value; } }

        [XmlAttribute]
        public string Units { get { return this.units; } set { this.units = value; } }

        /// <summary>
        /// The XML attribute is named ObdEmissionsRelated, after the property rather than the
        /// field.
        /// </summary>
        [XmlAttribute]
        public string ObdEmissionsRelated { get { return this.mOBDEmissionsRelated; } set { this.mOBDEmissionsRelated = value; } }
    }
}
