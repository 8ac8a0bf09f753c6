using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/SpnCodesList.xsd",
     IsNullable = false,
     ElementName = "SpnCodes")]
    public class MtSpnCodes
    {
        [XmlElement(ElementName = "SpnCode")]
        public List<SpnCode> SpnCodes { get; set; }
    }

    public class SpnCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
