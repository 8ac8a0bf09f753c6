using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/SaCodesList.xsd",
     IsNullable = false,
     ElementName = "SaCodes")]
    public class MtSaCodes
    {
        [XmlElement(ElementName = "SaCode")]
        public List<SaCode> SaCodes { get; set; }
    }

    public class SaCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
