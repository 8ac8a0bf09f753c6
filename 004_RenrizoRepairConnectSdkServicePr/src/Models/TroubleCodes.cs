using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/TroubleCodesList.xsd",
     IsNullable = false,
     ElementName = "TroubleCodes")]
    public class MtTroubleCodes
    {
        [XmlElement(ElementName = "TroubleCode")]
        public List<TroubleCode> TroubleCodes { get; set; }
    }

    public class TroubleCode
    {
        [XmlAttribute(AttributeName = "ID")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
