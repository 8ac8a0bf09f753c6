/*
 * Collects DatumNode values, each serialized as a repeated Datum element directly under this node.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class DataNode
    {
        private List<DatumNode> datums;

        [XmlElement("Datum")]
        public List<DatumNode> Datums { get { return this.datums; } set { this.datums = value; } }
    }
}
