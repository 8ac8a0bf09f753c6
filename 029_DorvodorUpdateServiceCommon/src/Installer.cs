/*
 * Holds the data for one installer (where to fetch it, how to run it, and its status) in a form
 * XmlSerializer can write and read, with runtime-only error and progress values kept out of the
 * XML.
 */
using System;
using System.Xml.Serialization;

namespace Dorvodor.UpdateService.Common
{
    [Serializable]
    public class Installer
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild an instance when
        /// reading XML.
        /// </summary>
        public Installer()
        {
        }
        public Installer(string name, InstallerStatus status)
        {
            Name = name;
            Status = status;
        }

        public Installer(string name, string url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; set; }
        public string Url { get; set; }
        public string Arguments { get; set; }
        public string[] LaunchPaths { get; set; }
        public string DownloadPath { get; set; }
        public string InstallShieldResponseFilePath { get; set; }
        public string UninstallShieldResponseFilePath { get; set; }
        public InstallerStatus Status { get; set; }

        /// <summary>
        /// Excluded from XML, so after a round trip this is null and the two counters below are
        /// zero.
        /// </summary>
        [XmlIgnore]
        public object Error { get; set; }
        
        [XmlIgnore]
        public long DownloadSize { get; set; }
        [XmlIgnore]
        public long BytesDownloaded { get; set; }

        public int ProcessId { get; set; }
    }

    public enum InstallerStatus
    {
        /// <summary>
        /// None is the default value, so an Installer built by the parameterless or the
        /// name-and-url constructor starts with this status.
        /// </summary>
        None,
        Installed,
        Downloading,
        Downloaded,
        Installing,
        InstallFailed,
        DownloadCancelled,
        DownloadFailed,
        NoUserAgent
    }
}
