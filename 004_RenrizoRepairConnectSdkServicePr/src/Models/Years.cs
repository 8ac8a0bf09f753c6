using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/YearsList.xsd",
     IsNullable = false,
     ElementName = "Years")]
    public class MtcYears
    {
        [XmlElement(ElementName = "Year")]
        public List<Year> Years { get; set; }
    }

    public class Year
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
    }
}
