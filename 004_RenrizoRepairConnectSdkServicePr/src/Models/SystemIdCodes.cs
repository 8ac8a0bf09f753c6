using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/SystemIdCodesList.xsd",
     IsNullable = false,
     ElementName = "SystemIdCodes")]
    public class MtSystemIdCodes
    {
        [XmlElement(ElementName = "SystemIdCode")]
        public List<SystemIdCode> SystemIdCodes { get; set; }
    }

    public class SystemIdCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
