using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    /// <summary>
    /// Report settings: OnCommand upload and the company details printed on reports.
    /// </summary>
    public class ReportSettingsViewModel : ViewModelBase
    {
        private const string OnCommandConnectionTermsUrl = "https://info.oncommandconnection.com/terms-of-use-and-privacy-policy";

        private readonly ISettingsService settingsService;

        private RelayCommand showOnCommandTermsOfServiceCommand;

        /// <summary>
        /// Gets the command to execute when showing OnCommandTerms of service page.
        /// </summary>
        public RelayCommand ShowOnCommandTermsOfServiceCommand
        {
            get
            {
                return showOnCommandTermsOfServiceCommand ?? (showOnCommandTermsOfServiceCommand = new RelayCommand(ShowONCommandTermsOfService));
            }
        }

        /// <summary>
        /// Occurs when OnCommand terms of service is selected to be shown.
        /// </summary>
        private void ShowONCommandTermsOfService()
        {
            // Opens the terms page through the shell's default handler.
            Process.Start(OnCommandConnectionTermsUrl);
        }

        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is activated.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(ViewActivated));
            }
        }

        /// <summary>
        /// Handles the ViewActivatedCommand on our view model.
        /// </summary>
        private void ViewActivated()
        {
            var s = this.settingsService;
            this.UploadToOnCommand = s.UploadToOnCommand;
            this.CompanyLogo = s.CompanyLogo;
            this.CompanyName = s.CompanyName;
            this.CompanyAccountNumber = s.CompanyAccountNumber;
            this.CompanyLocationCode = s.CompanyLocationCode;
            this.CompanyAddress = s.CompanyAddress;
            this.CompanyCity = s.CompanyCity;
            this.CompanyState = s.CompanyState;
            this.CompanyZip = s.CompanyZip;
            this.CompanyCountry = s.CompanyCountry;
            this.CompanyPhone = s.CompanyPhone;
            this.CompanyWebsite = s.CompanyWebsite;
            this.RaisePropertyChanged(string.Empty);
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
            var s = this.settingsService;
            s.UploadToOnCommand = this.UploadToOnCommand;
            s.CompanyLogo = this.CompanyLogo;
            s.CompanyName = this.CompanyName;
            s.CompanyAccountNumber = this.CompanyAccountNumber;
            s.CompanyLocationCode = this.CompanyLocationCode;
            s.CompanyAddress = this.CompanyAddress;
            s.CompanyCity = this.CompanyCity;
            s.CompanyState = this.CompanyState;
            s.CompanyZip = this.CompanyZip;
            s.CompanyCountry = this.CompanyCountry;
            s.CompanyPhone = this.CompanyPhone;
            s.CompanyWebsite = this.CompanyWebsite;
            s.Save();
        }

        /// <summary>
        /// Gets a flag indicating if OnCommand is enabled for the currently connected tool
        /// </summary>
        public bool IsOnCommandSupported
        {
            // Queries the settings service on every read, so the value can change without
            // PropertyChanged being raised.
            get { return this.settingsService.IsOnCommandSupported(); }
        }

        /// <summary>
        /// Gets a flag indicating if the owner information is shown
        /// </summary>
        public bool ShowDalnemexOwnerInformation
        {
            get { return this.settingsService.ShowDalnemexOwnerInformation(); }
        }
        
        /// <summary>
        /// Gets a flag indicating if the LogoSelect is supported for this product.
        /// </summary>
        public bool IsCompanyLogoSelectSupported
        {
            // This follows the OnCommand support check, so logo selection is available exactly
            // when OnCommand is.
            get { return this.settingsService.IsOnCommandSupported(); }
        }

        /// <summary>
        /// Enable the report to be posted to OnCommand
        /// </summary>
        public bool UploadToOnCommand { get; set; }

        /// <summary>
        /// Gets or sets the CompanyLogo
        /// </summary>
        public ImageSource CompanyLogo { get; set; }

        /// <summary>
        /// Gets or sets the CompanyName
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets the CompanyAccountNumber
        /// </summary>
        public string CompanyAccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the CompanyLocationCode
        /// </summary>
        public string CompanyLocationCode { get; set; }

        /// <summary>
        /// Gets or sets the CompanyAddress
        /// </summary>
        public string CompanyAddress { get; set; }

        /// <summary>
        /// Gets or sets the CompanyCity
        /// </summary>
        public string CompanyCity { get; set; }

        /// <summary>
        /// Gets or sets the CompanyState
        /// </summary>
        public string CompanyState { get; set; }

        /// <summary>
        /// Gets or sets the CompanyZip
        /// </summary>
        public string CompanyZip { get; set; }

        /// <summary>
        /// Gets or sets the CompanyCountry
        /// </summary>
        public string CompanyCountry { get; set; }

        /// <summary>
        /// Gets or sets the CompanyPhone
        /// </summary>
        public string CompanyPhone { get; set; }

        /// <summary>
        /// Gets or sets the CompanyWebsite
        /// </summary>
        public string CompanyWebsite { get; set; }

        public ReportSettingsViewModel()
        {
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
        }
    }
}
