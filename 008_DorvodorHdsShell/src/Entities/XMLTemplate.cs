/*
 * Maps a VehicleReport XML document for XmlSerializer: user info, truck information with its Vins,
 * and repeated Module elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    [XmlRoot("VehicleReport")]
    public class HealthReportDeserializerRoot
    {


        [XmlElement("UserInfo")]
        public UserInfoNode User { get; set; }

        [XmlElement("TruckInformation")]
        public TruckInfoNode Truck { get; set; }

        /// <summary>
        /// XmlElement on a list reads each Module child of the root as an item, with no wrapper
        /// element.
        /// </summary>
        [XmlElement("Module")]
        public List<ModuleNode> Modules { get; set; }

    }

    public class TruckInfoNode
    {

        [XmlElement("Vins")]
        public VinsNode Vins { get; set; }


    }


}
