/*
 * Defines the XmlSerializer shape for a SidCodes root in the SidCodesList namespace. Each SidCode
 * child becomes a SidCode whose ID attribute must parse as an int and whose NM attribute fills
 * Name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/SidCodesList.xsd",
     IsNullable = false,
     ElementName = "SidCodes")]
    public class MtSidCodes
    {
        [XmlElement(ElementName = "SidCode")]
        public List<SidCode> SidCodes { get; set; }
    }

    public class SidCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
