/*
 * Describes one module for XML: source address and protocol are string attributes, with
 * VehicleInfo, Data and DTCs as child elements. Any child element missing from the input leaves
 * its property null.
 */
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ModuleNode
    {
        private string sourceAddress;
        private string protocol;
        private VehicleInfoNode vehicle;
        private DataNode data;
        private DTCsNode dTCs;
        private string name;

        [XmlAttribute]
        public string SourceAddress { get { return this.sourceAddress; } set { this.sourceAddress = value; } }

        [XmlAttribute]
        public string Protocol { get { return this.protocol; } set { this.protocol = value; } }

        [XmlElement("VehicleInfo")]
        public VehicleInfoNode Vehicle { get { return this.vehicle; } set { this.vehicle = value; } }

        [XmlElement("Data")]
        public DataNode Data { get { return this.data; } set { this.data = value; } }

        [XmlElement("DTCs")]
        public DTCsNode DTCs { get { return this.dTCs; } set { this.dTCs = value; } }

        /// <summary>
        /// Name has no XmlAttribute, so XmlSerializer writes it as a child Name element rather than
        /// as an attribute.
        /// </summary>
        public string Name { get { return this.name; } set { this.name = value; } }
    }
}
