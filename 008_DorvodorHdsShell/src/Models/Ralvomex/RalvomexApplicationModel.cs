namespace Dorvodor.Hds.Shell.Models.Ralvomex {
    using System;
    using System.Windows.Media;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Newtonsoft.Json;
    using Dorvodor.Hds.Shell.Entities.Ralvomex;

    /// <summary>
    /// Representation of an individual Ralvomex application including version information.
    /// </summary>
    public class RalvomexApplicationModel : ObservableObject {
        /// <summary>
        /// Gets or sets the unique identifier/product number of this application.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the current status of this Ralvomex application.
        /// </summary>
        public RalvomexApplicationStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the name of the Ralvomex application.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the validated version of this Ralvomex application.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the version number that is displayed to the tech--in case.
        /// </summary>
        public string DisplayVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this application must be registered before use.
        /// </summary>
        public bool RegistrationRequired { get; set; }

        /// <summary>
        /// Gets a string value containing the 'Y'or'N' for binding use.
        /// </summary>
        public string RegistrationRequiredText { get { return (this.RegistrationRequired == true) ? "Y" : "N"; } }

        /// <summary>
        /// Gets or sets the registration key provided to the customer for this product.
        /// </summary>
        public string RegistrationKey { get; set; }

        /// <summary>
        /// Gets or sets the secondary registration key in the case that multiple are required.
        /// </summary>
        public string RegistrationKey2 { get; set; }

        /// <summary>
        /// Gets a string value containing the 'Y'or'N' for binding use.
        /// </summary>
        public string RegistrationKey2Text { get { return (this.RegistrationKey2 != string.Empty) ? "Y" : "N"; } }

        /// <summary>
        /// Gets a value indicating whether this license is missing the required product key.
        /// </summary>
        public bool RegistrationKeyMissing { get { return (this.RegistrationRequired == true && (this.RegistrationKey == null || this.RegistrationKey == string.Empty)); } }

        /// <summary>
        /// Gets or sets the title for the external Jaws registration window.
        /// </summary>
        public string RegistrationWindowText { get; set; }

        /// <summary>
        /// Gets or sets the order number used to create this application.
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the date/time that the license granted with this platform expires.
        /// </summary>
        public DateTime LicenseExpirationDate { get; set; }

        [JsonIgnore]
        public ImageSource Logo { get { return LogoSerialized == null ? null : System.Windows.Media.Imaging.BitmapFrame.Create(new System.IO.MemoryStream(LogoSerialized)); } }

        public byte[] LogoSerialized { get; set; }

        /// <summary>
        /// Gets or sets the parent application model object.
        /// Only populated for "suite" installation types.
        /// </summary>
        public RalvomexApplicationModel ParentApp { get; set; }

        /// <summary>
        /// Gets a value indicating whether the Ralvomex application is successfully installed on the system.
        /// </summary>
        public bool IsInstalled { get { return this.Status == RalvomexApplicationStatus.Current || this.Status == RalvomexApplicationStatus.UpdateAvailable; } }

        /// <summary>
        /// Gets a value indicating whether the Ralvomex application is in the process of downloading.
        /// </summary>
        public bool IsDownloading { get { return this.Status == RalvomexApplicationStatus.Downloading; } }

        /// <summary>
        /// Gets a value indicating whether the Ralvomex application is in the process of installing.
        /// </summary>
        public bool IsInstalling { get { return this.Status == RalvomexApplicationStatus.Installing; } }

        /// <summary>
        /// Gets a value indicating whether the Ralvomex application has an update to install.
        /// </summary>
        public bool IsUpdate { get { return this.Status == RalvomexApplicationStatus.UpdateAvailable; } }

        public string ExpirationText { get { return this.LicenseExpirationDate == default(DateTime) ? string.Empty : this.LicenseExpirationDate.ToShortDateString(); } }
        public bool ActionRequired { get { return this.RegistrationKeyMissing || this.IsUpdate; } }
        public string ActionText { get { return this.IsUpdate ? Dorvodor.Hds.Shell.Strings.InstallUpdate : this.RegistrationKeyMissing ? Dorvodor.Hds.Shell.Strings.ProductKeyHeader : string.Empty; } }

        /// <summary>
        /// Gets a number value indicating the progress to be displayed.
        /// Percentage value between 0 and 100.
        /// </summary>
        public int ProgressPercentage { get { return this.BytesTotal > 0 ? (int)(100L * this.BytesReceived / this.BytesTotal) : 0; } }

        /// <summary>
        /// Gets a value indicating whether a progress bar should be shown.
        /// </summary>
        public bool ShowProgress { get { return this.IsDownloading || this.IsInstalling; } }

        /// <summary>
        /// Gets a string value indicating the progress to be displayed.
        /// </summary>
        public string ProgressText { get { return this.IsDownloading ? Dorvodor.Hds.Shell.Strings.DownloadingUpdate + " " + this.ProgressPercentage + "%" : this.IsInstalling ? Dorvodor.Hds.Shell.Strings.StartingInstall : string.Empty; } }

        /// <summary>
        /// Gets or sets the bytes received for this application.
        /// </summary>
        public int BytesReceived { get; set; }

        /// <summary>
        /// Gets or sets the total bytes expected to be received for this application.
        /// </summary>
        public int BytesTotal { get; set; }
    }
}
