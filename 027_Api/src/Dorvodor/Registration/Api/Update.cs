namespace Dorvodor.Registration.Api
{
    using Model;
    using global::Dorvodor.Registration.Api.LegacyRegistrationService;
    using global::Dorvodor.Registration.Api.SoftwareService;
    using System;
    using System.IO;
    using System.Net;
    using System.Threading;
    using InstallerStatus = global::Dorvodor.UpdateService.Common.InstallerStatus;
    using ServiceInstaller = global::Dorvodor.UpdateService.Common.Installer;

    /// <summary>
    /// Class that supports the ability of the user to update a product.
    /// </summary>
    internal partial class Update : IDisposable
    {
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgress;
        public event EventHandler SoftwareInstallReady;
        public event EventHandler<StringEventArgs> SoftwareDownloadFailed;
        public event EventHandler<StartInstallEventArgs> InstallStarted;

        public bool Cancel { get; set; }

        private static Update instance;

        private readonly Download download;
        private Installer installer;

        private volatile bool isDisposed;
        private Action isMajorRelease;
        private readonly AutoResetEvent autoResetEvent;
        private readonly AutoResetEvent autoResumeEvent;
        private InstallerStatus status;
        private readonly InstallerClient installerClient = new InstallerClient();

        public static Update Instance => instance ?? (instance = new Update());

        /// <summary>True when the installer was saved to a folder of the user's instead of going through the update service.</summary>
        public bool SavedLocally { get; private set; }

        private Update()
        {
            this.download = new Download();
            this.autoResetEvent = new AutoResetEvent(false);
            this.autoResumeEvent = new AutoResetEvent(false);
            this.download.DownloadProgressChanged += (s, e) => this.DownloadProgress?.Invoke(this, e);
            this.download.DownloadSucceeded += (s, e) => this.SoftwareInstallReady?.Invoke(this, EventArgs.Empty);
            this.download.DownloadFailed += (s, e) => this.SoftwareDownloadFailed?.Invoke(this, e);
            this.installerClient.StatusChanged += this.InstallerClient_StatusChanged;
        }

        /// <summary>
        /// Asks the update service to download the installer into the folder; without the service the download fails,
        /// so that the user can save the installer locally.
        /// </summary>
        public void StartDownload(Installer installer, string downloadFolder)
        {
            this.installer = installer;
            this.SavedLocally = false;
            this.status = InstallerStatus.None;
            installer.DownloadPath = Path.Combine(downloadFolder, installer.FileName);

            if (!this.installerClient.Start())
            {
                this.SoftwareDownloadFailed?.Invoke(this, new StringEventArgs("The update service is not available."));
                return;
            }

            this.installerClient.Download(this.ToServiceInstaller());
        }

        /// <summary>
        /// Downloads the installer itself to the path the user chose.
        /// </summary>
        public void SaveLocally(Installer installer, string filePath)
        {
            this.installer = installer;
            this.SavedLocally = true;
            this.download.DownloadUri = installer.SourceLocation;
            this.download.DownloadFolderPath = Path.GetDirectoryName(Path.GetFullPath(filePath));
            this.download.DownloadFileName = Path.GetFileName(filePath);
            this.download.Start();
        }

        /// <summary>
        /// Asks the update service to install the downloaded installer.
        /// </summary>
        public void StartInstall() => this.installerClient.Install(this.ToServiceInstaller());

        private ServiceInstaller ToServiceInstaller() => new ServiceInstaller(this.installer.Name, this.installer.SourceLocation.AbsoluteUri)
        {
            Arguments = this.installer.CommandLine,
            DownloadPath = this.installer.DownloadPath,
            LaunchPaths = this.installer.LaunchPaths?.ToArray()
        };

        private void InstallerClient_StatusChanged(object sender, ServiceInstaller e)
        {
            // Each status of this download once: on connecting the service sends its last status (maybe of an earlier download
            // of the same URL) before this download's Downloading (or NoUserAgent), and late progress reports resend Downloaded.
            if (e.Url != this.installer?.SourceLocation.AbsoluteUri || e.Status == this.status
                || (this.status == InstallerStatus.None && e.Status != InstallerStatus.Downloading && e.Status != InstallerStatus.NoUserAgent))
            {
                return;
            }

            this.status = e.Status;

            switch (e.Status)
            {
                case InstallerStatus.Downloaded:
                    this.SoftwareInstallReady?.Invoke(this, EventArgs.Empty);
                    break;
                case InstallerStatus.DownloadFailed:
                case InstallerStatus.DownloadCancelled:
                    this.SoftwareDownloadFailed?.Invoke(this, new StringEventArgs(e.Error?.ToString() ?? e.Status.ToString()));
                    break;
                case InstallerStatus.Installing:
                    this.InstallStarted?.Invoke(this, new StartInstallEventArgs(true, null));
                    break;
                case InstallerStatus.InstallFailed:
                case InstallerStatus.NoUserAgent:
                    this.InstallStarted?.Invoke(this, new StartInstallEventArgs(false, e.Error?.ToString() ?? e.Status.ToString()));
                    break;
            }
        }

        public void Dispose()
        {
            if (!this.isDisposed)
            {
                this.isDisposed = true;
                this.installerClient.Dispose();
                this.download.Dispose();
            }
        }
    }
}
