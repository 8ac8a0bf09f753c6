using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/ComponentsList.xsd",
     IsNullable = false,
     ElementName = "Components")]
    public class MtComponents
    {
        [XmlElement(ElementName = "Component")]
        public List<Component> Components { get; set; }
    }

    public class Component
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
