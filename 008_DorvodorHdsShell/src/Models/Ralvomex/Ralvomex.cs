namespace Dorvodor.Hds.Shell.Models.Ralvomex {
    using System;
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Shell.Entities.Ralvomex;
    using Dorvodor.Hds.Shell.Properties;

    /// <summary>
    /// Root object representing a collection of Ralvomex configuration data.
    /// </summary>
	[Serializable]
    public class RalvomexConfig {

        /// <summary>
        /// Gets or sets the serial number that was entered by the tech for this machine.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="UserEnterSerialNumber")]
        public string UserEnteredSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the serial number from the machine itself.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="MachineSerialNumber")]
        public string MachineSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the Unit Type that identifies the System.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="UnitType")]
        public string UnitType { get; set; }

        /// <summary>
        /// Gets or sets the license suite id code.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="SuiteId")]
        public string SuiteId { get; set; }

        /// <summary>
        /// Gets or sets the license organization id code.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="OrgId")]
        public string OrgId { get; set; }

        /// <summary>
        /// Gets or sets the list of licenses contained in this suite definition.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(ElementName="License")]
        public RalvomexLicense[] Licenses { get; set; }

    }

    /// <summary>
    /// Represents a license in the Ralvomex licensing model.
    /// </summary>
    public class RalvomexLicense
    {
        /// <summary>
        /// Gets or sets the product number of the Application or suite/bundle.
        /// </summary>
        public string ProductNumber { get; set; }

        /// <summary>
        /// Gets or sets the key required to register this product.
        /// </summary>
        public string ProductKey { get; set; }

        /// <summary>
        /// Gets or sets the secondary key, if any, required to register this product.
        /// </summary>
        public string ProductKey2 { get; set; }

        /// <summary>
        /// Gets or sets the date/time that this license will expire.
        /// </summary>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the order number for this license.
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the window Title of the external JAWS regwindow process.
        /// </summary>
        public string RegistrationWindowText { get; set; }

        public string ProductKeyAutomationId { get; set; }

        public string ProductKey2AutomationId { get; set; }

        public string OrderNumberAutomationId { get; set; }
    }
}
