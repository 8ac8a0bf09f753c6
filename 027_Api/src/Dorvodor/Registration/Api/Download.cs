namespace Dorvodor.Registration.Api
{
    using System;
    using System.IO;
    using System.Net;

    /// <summary>
    /// Class that supports the ability to download a file.
    /// </summary>
    internal partial class Download : IDisposable
    {
        public event EventHandler DownloadSucceeded;
        public event EventHandler<StringEventArgs> DownloadFailed;
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        private volatile bool isDisposed = false;

        private readonly object downloadDoneLock;

        private Uri downloadUri;
        private string downloadFileName;
        private string downloadFolderPath;

        private WebClient webClient;

        public bool DownloadIsInProgress => this.downloadUri != null; // if uri is set, we are going to download
        public Uri DownloadUri { get => this.downloadUri; set => this.downloadUri = value; }
        public string DownloadFileName { get => this.downloadFileName; set => this.downloadFileName = value; }
        public string DownloadFolderPath { get => this.downloadFolderPath; set => this.downloadFolderPath = value; }
        public string DownloadFullPath => Path.Combine(this.downloadFolderPath, this.downloadFileName);
    }
}
