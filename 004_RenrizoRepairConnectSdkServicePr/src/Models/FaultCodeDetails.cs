using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/FaultCodeDetailsList.xsd",
     IsNullable = false,
     ElementName = "FaultCodeDetails")]
    public class MtFaultCodeDetails
    {
        [XmlElement(ElementName = "FaultCodeDetail")]
        public List<FaultCodeDetail> FaultCodeDetails { get; set; }
    }

    public class FaultCodeDetail
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "DS")]
        public string Description { get; set; }
    }
}
