/*
 * Defines the XmlSerializer shape for a MidCodes root in the MidCodesList namespace. Each MidCode
 * child becomes a MidCode whose ID attribute must parse as an int and whose NM attribute fills
 * Name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/MidCodesList.xsd",
     IsNullable = false,
     ElementName = "MidCodes")]
    public class MtMidCodes
    {
        [XmlElement(ElementName = "MidCode")]
        public List<MidCode> MidCodes { get; set; }
    }

    public class MidCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
