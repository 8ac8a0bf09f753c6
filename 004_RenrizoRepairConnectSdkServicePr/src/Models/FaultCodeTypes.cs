using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/FaultCodeTypesList.xsd",
     IsNullable = false,
     ElementName = "FaultCodeTypes")]
    public class MtFaultCodeTypes
    {
        [XmlElement(ElementName = "FaultCodeType")]
        public List<FaultCodeType> FaultCodeTypes { get; set; }
    }

    public class FaultCodeType
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
