namespace Dorvodor.Registration.Api
{
    using System;

    internal class Paths
    {
        /// <summary>An enumeration.</summary>
        internal enum Folder
        {
            /// <summary>An enum constant representing the app folder option.</summary>
            AppFolder,
            /// <summary>An enum constant representing the local folder option.</summary>
            LocalFolder,
            /// <summary>An enum constant representing the config folder option.</summary>
            ConfigFolder,
            /// <summary>An enum constant representing the downloads folder option.</summary>
            DownloadsFolder,
            /// <summary>An enum constant representing the log folder option.</summary>
            LogFolder,
            /// <summary>An enum constant representing the data folder option.</summary>
            DataFolder,
            /// <summary>An enum constant representing the upload folder option.</summary>
            UploadFolder
        }

        public const string VERSION_FILE_NAME = "Version.xml";

        private const string MasterConfigFilename = "masterConfig.xml";
        private const string ConnectionSettingsFilename = "connectionSettings.xml";
        private const string SettingsFilename = "settings.xml";
        private const string NexFileExt = ".nex";
        private const string UserInfoFilename = "UserInfo.xml";
        private const string OrgInfoFilename = "OrgInfo.xml";
        private const string AppConfigFilename = "AppConfig.xml";
        private const string UserDataFilename = "UserData.xml";
        private const int BUFFER_SIZE = 65536;

        private static Paths instance;

        private readonly int languageId;
    }
}
