using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities.HealthReportDeserializer
{
    /// <summary>
    ///  Describes the health report deserializer root properties.
    /// </summary>
    [XmlRootAttribute(ElementName="VehicleReport")]
    public class HealthReportDeserializerRoot
    {
        /// <summary>
        /// Backing member for User Node.
        /// </summary>
        private UserInfoNode userNode;

        /// <summary>
        /// Backing member for Truck Node.
        /// </summary>
        private TruckInfoNode truckNode;

        /// <summary>
        /// Backing member for UnitNumber.
        /// </summary>
        private string unitNumber;

        /// <summary>
        /// Backing member for Modules.
        /// </summary>
        private List<ModuleNode> modules;

        /// <summary>
        /// Gets or sets the user node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UserInfo")]
        public UserInfoNode User
        {
            // Maps the UserInfo element, and is null when the report has none.
            get
            {
                return this.userNode;
            }
            set
            {
                this.userNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the truck node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TruckInformation")]
        public TruckInfoNode Truck
        {
            // Maps the TruckInformation element, and is null when the report has none.
            get
            {
                return this.truckNode;
            }
            set
            {
                this.truckNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the Unit Number.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UnitNumber")]
        public string UnitNumber
        {
            // This is the root-level UnitNumber element. TruckInfoNode has its own UnitNumber, and
            // the two are read independently.
            get
            {
                return this.unitNumber;
            }
            set
            {
                this.unitNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the modules.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Module")]
        public List<ModuleNode> Modules
        {
            // XmlElement rather than XmlArray means each Module element sits directly under
            // VehicleReport, with no wrapper element. Each one becomes one list entry, in document
            // order.
            get
            {
                return this.modules;
            }
            set
            {
                this.modules = value;
            }
        }
    }

    /// <summary>
    /// Describes the truck informations node.
    /// </summary>
    public class TruckInfoNode 
    {
        /// <summary>
        /// Backing member for the VINs element.
        /// </summary>
        private VinsNode vinsNode;

        /// <summary>
        /// Backing member for Unit Number.
        /// </summary>
        private string unitNumber;

        /// <summary>
        /// Gets or sets the VINs element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Vins")]
        public VinsNode Vins
        {
            // Maps the Vins child of TruckInformation, and is null when that element is absent.
            get
            {
                return this.vinsNode;
            }
            set
            {
                this.vinsNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the UnitNumber.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UnitNumber")]
        public string UnitNumber
        {
            // Read from the UnitNumber element inside TruckInformation. It is separate from
            // HealthReportDeserializerRoot.UnitNumber.
            get
            {
                return this.unitNumber;
            }
            set
            {
                this.unitNumber = value;
            }
        }
    }
}
