namespace Dorvodor.Registration.Api
{
    using Model;
    using global::Dorvodor.Registration.Api.LegacyRegistrationService;
    using global::Dorvodor.Registration.Api.SoftwareService;
    using System;
    using System.Net;
    using System.Threading;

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
    }
}
