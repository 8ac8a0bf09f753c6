/*
 * Backs the About settings page. The application name, version and configured links are read from
 * app settings and the assembly on each access. The license, organisation, user and tool details
 * are change-notifying properties that only this class sets. Commands are created on first read
 * and then cached. Activation runs LoadLicense, and the extend, release and update commands run
 * RenewLicense, ReleaseLicense and the update dialog. Release and extend each have a busy flag and
 * a status message, which start as false and empty.
 */
using System;
using System.Configuration;
using System.Reflection;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    public partial class AboutSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Format text with the full weekday and month names, the day without padding and a
        /// four-digit year.
        /// </summary>
        private const string DateFormat = "dddd, MMMM d, yyyy";
        /// <summary>
        /// Shows the update dialog; taken once from the service locator in the constructor.
        /// </summary>
        private readonly IDraveVia draveVia;
        /// <summary>
        /// Taken once from the service locator in the constructor and kept for the instance's
        /// lifetime.
        /// </summary>
        private readonly IDorvodorRegistrationService registrationService;
        /// <summary>
        /// The command fields stay null until their property is first read.
        /// </summary>
        private RelayCommand checkForUpdatesCommand;
        private RelayCommand extendLicenseCommand;
        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when requesting a license extension.
        /// </summary>
        public RelayCommand ExtendLicenseCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same instance. It
                // has no can-execute predicate, so it is always enabled.
                return extendLicenseCommand ?? (extendLicenseCommand = new RelayCommand(RenewLicense));
            }
        }

        /// <summary>
        /// Gets the command to execute when checking for updates
        /// </summary>
        public RelayCommand CheckForUpdatesCommand
        {
            get
            {
                // Cached like the other commands; always enabled.
                return checkForUpdatesCommand ?? (checkForUpdatesCommand = new RelayCommand(CheckForUpdates));
            }
        }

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
            // The license is read again each time the page becomes active, so details changed
            // while away show on return.
            LoadLicense();
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                // Its handler does nothing, so leaving the page stores nothing.
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
        }

        /// <summary>
        /// Gets application name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // Read from the application configuration on every access; the indexer returns
                // null when the AppName key is missing.
                return ConfigurationManager.AppSettings["AppName"];
            }
        }

        private bool isSubscription;

        /// <summary>
        /// Gets if the product is a subscription.
        /// </summary>
        public bool IsSubscription
        {
            get { return isSubscription; }
            // Private setter, so only this class changes the flag; a notification fires only on an
            // actual change.
            private set
            {
                if (isSubscription != value)
                {
                    isSubscription = value;
                    RaisePropertyChanged();
                }
            }
        }

        private DateTime productExpirationDate;

        /// <summary>
        /// Gets the product expiration date.
        /// </summary>
        public DateTime ProductExpirationDate
        {
            get { return productExpirationDate; }
            private set
            {
                // DateTime equality compares the tick count, so assigning the same instant again
                // raises nothing.
                if (productExpirationDate != value)
                {
                    productExpirationDate = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string formattedEndDate;

        /// <summary>
        /// Gets the formatted product expiration date.
        /// </summary>
        public string FormattedEndDate
        {
            get { return formattedEndDate; }
            private set
            {
                // The display form of the end date, kept apart from the DateTime so each can be
                // bound on its own.
                if (formattedEndDate != value)
                {
                    formattedEndDate = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string productKey;

        /// <summary>
        /// Gets the product key.
        /// </summary>
        public string ProductKey
        {
            // Private setter: the key on record changes only inside this class, while
            // NewProductKey takes the user's entry.
            get { return productKey; }
            private set
            {
                if (productKey != value)
                {
                    productKey = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string newProductKey;

        /// <summary>
        /// Gets or sets the new productkey.
        /// </summary>
        public string NewProductKey
        {
            get { return newProductKey; }
            // Public setter for two-way binding; only a changed value notifies.
            set
            {
                if (newProductKey != value)
                {
                    newProductKey = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the expected length of the product key.
        /// </summary>
        public int ProductKeyLength
        {
            // No backing field and no change notification: each read returns the registration
            // API's current value.
            get
            {
                // The key length comes from the registration API's product, so input limits stay in
                // step with the keys it takes.
                return Dorvodor.Registration.Api.Model.Product.KeyLength;
            }
        }

        private int productSerialNumber;

        /// <summary>
        /// Gets the product serial number.
        /// </summary>
        public int ProductSerialNumber
        {
            // An int, so it reads 0 until the class assigns a serial.
            get { return productSerialNumber; }
            private set
            {
                if (productSerialNumber != value)
                {
                    productSerialNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string newProductSerialNumber;

        /// <summary>
        /// Gets or sets the new product serial number.
        /// </summary>
        public string NewProductSerialNumber
        {
            // Held as text, unlike the int ProductSerialNumber, so an entry is kept exactly as
            // typed.
            get { return newProductSerialNumber; }
            set
            {
                if (newProductSerialNumber != value)
                {
                    newProductSerialNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool licenseReleased;

        /// <summary>
        /// Public setter, so callers outside this class can also raise the released state.
        /// </summary>
        public bool LicenseReleased
        {
            get { return licenseReleased; }
            set
            {
                if (licenseReleased != value)
                {
                    licenseReleased = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool licenseExtended;

        /// <summary>
        /// Public setter, like LicenseReleased; notifies only on change.
        /// </summary>
        public bool LicenseExtended
        {
            get { return licenseExtended; }
            set
            {
                if (licenseExtended != value)
                {
                    licenseExtended = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string userName;

        /// <summary>
        /// Gets Org Username.
        /// </summary>
        public string UserName
        {
            // The organisation and user contact details below are read-only to callers and change
            // only inside this class.
            get { return userName; }
            private set
            {
                if (userName != value)
                {
                    userName = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string orgName;

        /// <summary>
        /// Gets Org Name.
        /// </summary>
        public string OrgName
        {
            get { return orgName; }
            private set
            {
                if (orgName != value)
                {
                    orgName = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string orgReference;

        /// <summary>
        /// Gets Org Reference.
        /// </summary>
        public string OrgReference
        {
            get { return orgReference; }
            private set
            {
                if (orgReference != value)
                {
                    orgReference = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string orgPhone;

        /// <summary>
        /// Gets Org Phone.
        /// </summary>
        public string OrgPhone
        {
            get { return orgPhone; }
            private set
            {
                if (orgPhone != value)
                {
                    orgPhone = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string userPhone;

        /// <summary>
        /// Gets User Phone.
        /// </summary>
        public string UserPhone
        {
            get { return userPhone; }
            private set
            {
                if (userPhone != value)
                {
                    userPhone = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string userEmail;

        /// <summary>
        /// Gets email.
        /// </summary>
        public string UserEmail
        {
            get { return userEmail; }
            private set
            {
                if (userEmail != value)
                {
                    userEmail = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string address;

        /// <summary>
        /// Gets address.
        /// </summary>
        public string Address
        {
            // Same pattern: the private setter notifies only on a changed value.
            get { return address; }
            private set
            {
                if (address != value)
                {
                    address = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the distributor url.
        /// </summary>
        public string DistributorUrl { get { return ConfigurationManager.AppSettings["DistributorUrl"]; } }

        /// <summary>
        /// Gets the registration url.
        /// </summary>
        public string RegistrationUrl { get { return ConfigurationManager.AppSettings["RegistrationMenuLocation"]; } }

        private RelayCommand releaseLicenseCommand;

        /// <summary>
        /// Gets the command to execute when requesting a license release.
        /// </summary>
        public RelayCommand ReleaseLicenseCommand
        {
            get
            {
                // Cached on first read; runs ReleaseLicense and is always enabled.
                return releaseLicenseCommand ?? (releaseLicenseCommand = new RelayCommand(ReleaseLicense));
            }
        }

        /// <summary>
        /// Starts as an empty string, not null, so a bound text shows nothing until a release
        /// reports.
        /// </summary>
        private string releaseLicenseStatusMessage = string.Empty;

        public string ReleaseLicenseStatusMessage
        {
            get { return releaseLicenseStatusMessage; }
            set
            {
                if (releaseLicenseStatusMessage != value)
                {
                    releaseLicenseStatusMessage = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts empty for the same reason as the release message.
        /// </summary>
        private string extendLicenseStatusMessage = string.Empty;

        public string ExtendLicenseStatusMessage
        {
            get { return extendLicenseStatusMessage; }
            set
            {
                if (extendLicenseStatusMessage != value)
                {
                    extendLicenseStatusMessage = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool releasingLicense;

        /// <summary>
        /// Busy flag for a license release; the public setter lets the release work raise and clear
        /// it.
        /// </summary>
        public bool ReleasingLicense
        {
            get
            {
                return this.releasingLicense;
            }

            set
            {
                if (this.releasingLicense != value)
                {
                    this.releasingLicense = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private bool renewingLicense;

        /// <summary>
        /// Busy flag for a license renewal; it notifies only on change.
        /// </summary>
        public bool RenewingLicense
        {
            get
            {
                return this.renewingLicense;
            }

            set
            {
                if (this.renewingLicense != value)
                {
                    this.renewingLicense = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private string toolId;

        /// <summary>
        /// Gets tool id.
        /// </summary>
        public string ToolId
        {
            // Private setter; only this class records the tool id.
            get { return toolId; }
            private set
            {
                if (toolId != value)
                {
                    toolId = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string zone;

        /// <summary>
        /// Gets time zone.
        /// </summary>
        public string Zone
        {
            // Private setter; IsZoneVisible is kept as a separate flag.
            get { return zone; }
            private set
            {
                if (zone != value)
                {
                    zone = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current version.
        /// </summary>
        public string Version
        {
            get
            {
                // The version of the assembly containing this class, read on each access and given
                // in dotted form.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private bool isZoneVisible;

        /// <summary>
        /// Gets if zone is visible or not.
        /// </summary>
        public bool IsZoneVisible
        {
            // Private setter; only a change notifies the bound view.
            get { return isZoneVisible; }
            private set
            {
                if (isZoneVisible != value)
                {
                    isZoneVisible = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Checks for updates.
        /// </summary>
        private void CheckForUpdates()
        {
            // Opens the update dialog through the shared service; the two flag arguments are
            // passed as fixed values.
            this.draveVia.ShowCheckForUpdatesDialog(true, false);
        }

        public AboutSettingsViewModel()
        {
            // Both services are taken from the service locator once and kept for the instance's
            // lifetime.
            this.draveVia = ServiceLocator.Current.GetInstance<IDraveVia>();
            this.registrationService = ServiceLocator.Current.GetInstance<IDorvodorRegistrationService>();
        }
    }
}
