using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/EnginesList.xsd",
     IsNullable = false,
     ElementName = "Engines")]
    public class MtcEngines
    {
        [XmlElement(ElementName = "Engine")]
        public List<Engine> Engines { get; set; }
    }

    public class Engine
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
