using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/FmiCodesList.xsd",
     IsNullable = false,
     ElementName = "FmiCodes")]
    public class MtFmiCodes
    {
        [XmlElement(ElementName = "FmiCode")]
        public List<FmiCode> FmiCodes { get; set; }
    }

    public class FmiCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
