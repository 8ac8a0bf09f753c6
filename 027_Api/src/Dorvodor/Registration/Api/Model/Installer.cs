/*
 * Describes one downloadable installer: its name, source URI, version, upgrade flag, and optional
 * command line, message and marketing page. The constructor fixes these identity values and
 * derives the file name from the source URI. Download size and progress, launch paths, misc data,
 * download path and error are exposed as properties that other code fills in later. The
 * installer's location is set only once, in the constructor.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security;
using System.Runtime.Serialization.Json;

namespace Dorvodor.Registration.Api.Model
{
    public class Installer
    {
        #region Member Variables

        private Uri _marketingPage;
        private string _commandLine;
        private string _message;
        private bool _isUpgrade;
        private Dictionary<string, List<string>> _miscData;
        private Version _version;
        private int _locationSort;
        private object _error;
        private long _downloadSize;
        private long _bytesDownloaded;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The last three parameters are optional, and any that are left out stay null.
        /// </summary>
        public Installer(string name, Uri sourceLocation, Version version, bool isUpgrade, string commandLine = null, string message = null, Uri marketingPage = null)
        {
            Name = name;
            SourceLocation = sourceLocation;
            // Takes the last segment of the URI's local path, so a LocalPath of /files/setup.exe
            // gives setup.exe. A null sourceLocation throws NullReferenceException here, and a
            // relative Uri throws InvalidOperationException from LocalPath.
            FileName = System.IO.Path.GetFileName(sourceLocation.LocalPath);
            _version = version;
            _isUpgrade = isUpgrade;
            _commandLine = commandLine;
            _message = message;
            _marketingPage = marketingPage;
            // Location has only a getter, so this constructor is the only place it is assigned,
            // and every new Installer starts as Location.Server.
            Location = Location.Server;
        }

        #endregion Constructors

        #region Properties

        public string Name { get; private set; }
        public Uri SourceLocation { get; private set; }

        public bool IsUpgrade { get { return _isUpgrade; } set { _isUpgrade = value; } }
        public Uri MarketingPage { get { return _marketingPage; } }
        /// <summary>
        /// Not set by the constructor, so it stays null until internal code assigns a dictionary.
        /// </summary>
        public Dictionary<string, List<string>> MiscData { get { return _miscData; } internal set { _miscData = value; } }
        public string CommandLine { get { return _commandLine; } }
        public string Message { get { return _message; } }
        public List<string> LaunchPaths { get; internal set; }
        public string InstallShieldLink { get; }
        public string InstallShieldPath { get; internal set; }
        public string InstallShieldUninstallLink { get; }
        public string InstallShieldUninstallPath { get; internal set; }
        public Version Version { get { return _version; } set { _version = value; } }
        public string DownloadPath { get; set; }
        public Location Location { get; }
        public object Error { get { return _error; } set { _error = value; } }
        /// <summary>
        /// DownloadSize and BytesDownloaded are independent plain values, and nothing keeps
        /// BytesDownloaded at or below DownloadSize.
        /// </summary>
        public long DownloadSize { get { return _downloadSize; } set { _downloadSize = value; } }
        public long BytesDownloaded { get { return _bytesDownloaded; } set { _bytesDownloaded = value; } }
        public string FileName { get; private set; }
        #endregion Properties


    }
}
