/*
 * Opens a configuration file at a given path, instead of the executable's own config, and exposes
 * it as Config.
 */
using System.Configuration;

namespace Dorvodor.Hds.Common
{
    public class CustomConfigurationFileReader
    {
        private readonly string _configFileName;

        public CustomConfigurationFileReader(string configFileName)
        {
            _configFileName = configFileName;
            // Reading here means Config is set once construction finishes; calling
            // ReadConfiguration later replaces it with a fresh load.
            ReadConfiguration();
        }

        public System.Configuration.Configuration Config { get; set; }

        public void ReadConfiguration()
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap { ExeConfigFilename = _configFileName };
            Config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }
    }
}
