using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    [XmlRoot(Namespace = "http://Renrizo.com/RenrizoService/VehiclesList.xsd",
     IsNullable = false,
     ElementName = "Vehicles")]
    public class MtcVehicles
    {
        [XmlElement(ElementName = "Vehicle")]
        public List<Vehicle> Vehicles { get; set; }
    }

    public class Vehicle
    {
        [XmlAttribute(AttributeName = "ID")]
        public int Id { get; set; }
        [XmlAttribute(AttributeName = "NM")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "VIN")]
        public string Vin { get; set; }
    }
}
