using System.Configuration;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Dorvodor.Hds.Common
{
    public class GlobalUserSettings : IGlobalUserSettings
    {
        const string Filename = "settings.config";

        CustomConfigurationFileReader configReader;
        string path;

        /// <summary>
        /// Opens the settings.config file in the common application data folder.
        /// </summary>
        public GlobalUserSettings()
        {
            path = Path.Combine(Paths.CommonApplicationData, Filename);
            configReader = new CustomConfigurationFileReader(path);
        }

        /// <summary>
        /// Saves the settings file and opens its access to all users.
        /// </summary>
        public void InitializeGlobalSettingsFile()
        {
            Save();
            SetFileSecurity();
        }

        public void Save()
        {
            configReader.Config.AppSettings.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");

            configReader.Config.Save();
        }

        /// <summary>
        /// Grants everyone full control of the settings file so that non-admin users can use it.
        /// </summary>
        void SetFileSecurity()
        {
            var security = File.GetAccessControl(path);
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(path, security);
        }
    }
}
