using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/ModelsList.xsd",
     IsNullable = false,
     ElementName = "Models")]
    public class MtcModels
    {
        [XmlElement(ElementName = "Model")]
        public List<Model> Models { get; set; }
    }

    public class Model
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
