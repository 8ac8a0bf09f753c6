/*
 * Fetches one file asynchronously with a WebClient into a folder, relaying progress and reporting
 * the outcome as a success or failure event. Callers set DownloadUri, DownloadFolderPath and
 * DownloadFileName, then call Start. The completion handler clears the URI, deletes the file on
 * error or cancellation, and raises one of the two events. A shared lock orders Start's setup
 * against that clearing.
 */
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

        /// <summary>
        /// True from the moment a URI is assigned until the completion handler clears it.
        /// </summary>
        public bool DownloadIsInProgress => this.downloadUri != null; // if uri is set, we are going to download
        public Uri DownloadUri { get => this.downloadUri; set => this.downloadUri = value; }
        public string DownloadFileName { get => this.downloadFileName; set => this.downloadFileName = value; }
        public string DownloadFolderPath { get => this.downloadFolderPath; set => this.downloadFolderPath = value; }
        public string DownloadFullPath => Path.Combine(this.downloadFolderPath, this.downloadFileName);

        public Download()
        {
            this.downloadDoneLock = new object();
        }

        /// <summary>
        /// Starts downloading DownloadUri to DownloadFullPath; the outcome comes as DownloadSucceeded or DownloadFailed.
        /// </summary>
        public void Start()
        {
            // The completion handler takes the same lock, so it cannot clear the URI until this
            // setup has finished.
            lock (this.downloadDoneLock)
            {
                Directory.CreateDirectory(this.downloadFolderPath);
                this.webClient = new WebClient();
                this.webClient.DownloadProgressChanged += (s, e) => this.DownloadProgressChanged?.Invoke(this, e);
                this.webClient.DownloadFileCompleted += this.WebClient_DownloadFileCompleted;
                this.webClient.DownloadFileAsync(this.downloadUri, this.DownloadFullPath);
            }
        }

        /// <summary>
        /// Does nothing before the first Start. A cancelled download ends in DownloadFailed through
        /// the completion handler.
        /// </summary>
        public void Cancel() => this.webClient?.CancelAsync();

        private void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            lock (this.downloadDoneLock)
            {
                // Cleared before the events fire, so handlers already see DownloadIsInProgress as
                // false.
                this.downloadUri = null;
            }

            if (e.Error != null || e.Cancelled)
            {
                File.Delete(this.DownloadFullPath); // no partial file
                // Uses the error message when there is one, and the fixed cancellation text
                // otherwise.
                this.DownloadFailed?.Invoke(this, new StringEventArgs(e.Error?.Message ?? "Download cancelled."));
            }
            else
            {
                this.DownloadSucceeded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            // The flag makes any later Dispose call do nothing.
            if (!this.isDisposed)
            {
                this.isDisposed = true;
                this.webClient?.Dispose();
            }
        }
    }
}
