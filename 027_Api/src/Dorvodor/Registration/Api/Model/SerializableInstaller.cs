/*
 * Flat form of an installer for XML: version and download location are strings rather than Version
 * and Uri, so no parsing happens during serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Registration.Api.Model
{
    [Serializable]
    public class SerializableInstaller
    {
        #region Member Variables

        private string _name;
        private string _version;
        private string _downloadLocation;
        private string _fileName;
        private bool _isUpgrade;

        /// <summary>
        /// Uses SerializableDictionary rather than the Dictionary that Installer exposes, because
        /// XmlSerializer cannot write a plain Dictionary.
        /// </summary>
        private SerializableDictionary<string, List<string>> _miscData;

        #endregion Member Variables

        #region Constructors

        #endregion Constructors

        #region Properties

        public string Name { get { return _name; } set { _name = value; } }
        public string Version { get { return _version; } set { _version = value; } }
        public string DownloadLocation { get { return _downloadLocation; } set { _downloadLocation = value; } }
        public string FileName { get { return _fileName; } set { _fileName = value; } }
        public bool IsUpgrade { get { return _isUpgrade; } set { _isUpgrade = value; } }

        public SerializableDictionary<string, List<string>> MiscData { get { return _miscData; } set { _miscData = value; } }

        #endregion Properties
    }
}
