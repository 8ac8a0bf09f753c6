/*
 * Defines the XmlSerializer shape for a PidCodes root in the PidCodesList namespace. Each PidCode
 * child becomes a PidCode whose ID attribute must parse as an int and whose NM attribute fills
 * Name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/PidCodesList.xsd",
     IsNullable = false,
     ElementName = "PidCodes")]
    public class MtPidCodes
    {
        [XmlElement(ElementName = "PidCode")]
        public List<PidCode> PidCodes { get; set; }
    }

    public class PidCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
