/*
 * Holds vehicle information as repeated Datum elements, the same DatumNode shape that DataNode
 * uses.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class VehicleInfoNode
    {
        private List<DatumNode> datums;

        [XmlElement("Datum")]
        public List<DatumNode> Datums { get { return this.datums; } set { this.datums = value; } }
    }
}
