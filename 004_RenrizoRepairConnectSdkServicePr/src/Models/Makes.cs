using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/MakesList.xsd",
     IsNullable = false,
     ElementName = "Makes")]
    public class MtcMakes
    {
        [XmlElement(ElementName = "Make")]
        public List<Make> Makes { get; set; }
    }

    public class Make
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
