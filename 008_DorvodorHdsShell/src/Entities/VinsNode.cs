/*
 * Collects VinNode entries, each written as a repeated Vin element with no wrapper element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class VinsNode
    {
        private List<VinNode> vins;

        [XmlElement("Vin")]
        public List<VinNode> Vins { get { return this.vins; } set { this.vins = value; } }
    }
}
