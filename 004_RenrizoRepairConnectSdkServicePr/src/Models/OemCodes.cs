using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/OemCodesList.xsd",
     IsNullable = false,
     ElementName = "OemCodes")]
    public class MtOemCodes
    {
        [XmlElement(ElementName = "OemCode")]
        public List<OemCode> OemCodes { get; set; }
    }

    public class OemCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
