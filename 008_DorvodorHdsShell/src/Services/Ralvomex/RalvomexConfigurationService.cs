using System;
using System.IO;
using System.Xml.Serialization;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Models.Ralvomex;

namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
    /// <summary>
    /// The Ralvomex configuration (serial numbers, suite, organization, licences) in an XML file beside the shell's data.
    /// </summary>
    public class RalvomexConfigurationService : IRalvomexConfigurationService
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(RalvomexConfig));

        public RalvomexConfigurationService() : this(Path.Combine(Paths.CommonApplicationData, "RalvomexConfig.xml"))
        {
        }

        internal RalvomexConfigurationService(string fileName)
        {
            FileName = fileName;
            Config = new RalvomexConfig();
        }

        public event EventHandler Saved;

        public string FileName { get; }

        public RalvomexConfig Config { get; private set; }

        /// <summary>
        /// Reads the file; without one the configuration stays empty.
        /// </summary>
        public void Load()
        {
            if (File.Exists(FileName))
            {
                using (var stream = File.OpenRead(FileName))
                {
                    Config = (RalvomexConfig)Serializer.Deserialize(stream);
                }
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (var stream = File.Create(FileName))
            {
                Serializer.Serialize(stream, Config);
            }
            Saved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A Ralvomex system is one that has its suite and a serial number.
        /// </summary>
        public bool IsRalvomexConfig()
        {
            return !string.IsNullOrEmpty(Config.SuiteId) && !string.IsNullOrEmpty(Config.UserEnteredSerialNumber ?? Config.MachineSerialNumber);
        }
    }
}
