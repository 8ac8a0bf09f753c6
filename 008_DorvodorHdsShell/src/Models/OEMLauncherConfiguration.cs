/*
 * Elements of the OEM launcher configuration that the OEM application and manufacturer models wrap:
 * applications with their group and executable, manufacturers with their makes and source addresses.
 */
using System.IO;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// The OEM launcher configuration file: the groups shown as buttons, the applications and the
    /// manufacturers whose modules they serve.
    /// </summary>
    [XmlRoot("OEMLauncherConfiguration")]
    public class OEMLauncherConfiguration
    {
        [XmlArrayItem("Group")]
        public OEMLauncherConfigurationGroup[] Groups { get; set; }

        [XmlArrayItem("Application")]
        public OEMLauncherConfigurationApplication[] Applications { get; set; }

        [XmlArrayItem("Manufacturer")]
        public OEMLauncherConfigurationManufacturer[] Manufacturers { get; set; }
    }

    public class OEMLauncherConfigurationGroup
    {
        public ushort GroupId { get; set; }

        public string Name { get; set; }

        public string IconPath { get; set; }
    }

    public class OEMLauncherConfigurationApplication
    {
        public ushort ApplicationId { get; set; }

        public ushort GroupId { get; set; }

        public string SubGroup { get; set; }

        public string ExePath { get; set; }

        public bool DisconnectOnLaunch { get; set; }

        public string Name { get; set; }

        public string Arguments { get; set; }

        [XmlArrayItem("ManufacturerId")]
        public byte[] ManufacturerIds { get; set; }

        [XmlIgnore]
        public bool IsInstalled => !string.IsNullOrEmpty(ExePath) && File.Exists(ExePath);
    }

    public class OEMLauncherConfigurationManufacturer
    {
        public string Name { get; set; }

        public byte ManufacturerId { get; set; }

        [XmlArrayItem("Make")]
        public string[] MakeStrings { get; set; }

        public OEMLauncherConfigurationManufacturerSourceAddress[] SourceAddresses { get; set; }
    }

    public class OEMLauncherConfigurationManufacturerSourceAddress
    {
        [XmlText]
        public byte Value { get; set; }

        public override string ToString() => Value.ToString();
    }
}
