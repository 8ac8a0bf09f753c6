/*
 * Collects trouble codes, each written as a repeated DTC element with no wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class DTCsNode
    {
        private List<DTCNode> dTCs;

        [XmlElement("DTC")]
        public List<DTCNode> DTCs { get { return this.dTCs; } set { this.dTCs = value; } }
    }
}
