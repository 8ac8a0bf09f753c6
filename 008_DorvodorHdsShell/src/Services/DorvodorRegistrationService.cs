/*
 * Passes the registration interface through to the static RegistrationAccess and
 * RegistrationWizard classes and keeps no state of its own. Initialize hands the same application
 * id and version to the registration access, the wizard and the software update access, which also
 * gets its service URL from the settings.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Registration.Api;
using Dorvodor.Registration.Gui;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The licence registration over 027's RegistrationAccess and 028's RegistrationWizard; every answer is theirs.
    /// </summary>
    internal class DorvodorRegistrationService : IDorvodorRegistrationService
    {
        /// <summary>
        /// The service counts as available when a product is loaded, whatever the connection state.
        /// </summary>
        public bool IsServiceAvailable => RegistrationAccess.Product != null;
        public bool IsConnected => RegistrationAccess.IsConnected;
        public bool IsRegistered => RegistrationAccess.RegistrationValid;
        public string ProductKey => RegistrationAccess.Product?.Key;
        public string ToolId => RegistrationAccess.ToolId;
        public int ProductKeyLength => RegistrationAccess.ProductKeyLength;
        /// <summary>
        /// With no product loaded, the serial number reads 0, the expiration date reads
        /// DateTime.MinValue, and ProductKey and RegId read null.
        /// </summary>
        public int ProductSerialNumber => RegistrationAccess.Product?.SerialNumber ?? 0;
        public DateTime ProductExpirationDate => RegistrationAccess.Product?.SubscriptionEndDate ?? DateTime.MinValue;
        /// <summary>
        /// Although it is a property, every read calls ConfirmRegistrationValid again and caches
        /// nothing.
        /// </summary>
        public bool CheckRegistration => RegistrationAccess.ConfirmRegistrationValid();
        public string RegId => RegistrationAccess.Product?.Id.ToString();

        public void Initialize(int applicationId, Version version)
        {
            RegistrationAccess.Initialize(applicationId, version);
            RegistrationWizard.Initialize(applicationId, version);
            SoftwareUpdateAccess.Instance.Initialize(applicationId, version, Properties.Settings.Default.SoftwareUpdateServiceUrl);
        }

        /// <summary>
        /// clientCode is passed by ref so the wizard can return a code through it.
        /// </summary>
        public bool Run(ref ulong clientCode) => RegistrationWizard.Run(ref clientCode);

        public bool RunAsToken(ref ulong clientCode) => RegistrationWizard.RunAsToken(ref clientCode);

        public bool ReleaseSoftwareLicense() => RegistrationAccess.ReleaseSoftwareLicense();

        public bool ReleaseSoftwareLicenseAndClearKey() => RegistrationAccess.ReleaseSoftwareLicenseAndClearKey();

        public int ProductKeyRenew(string productKey, int serialNumber) => RegistrationAccess.ProductKeyRenew(productKey, serialNumber);

        /// <summary>
        /// A null answer becomes an empty dictionary, so callers can enumerate the result without a
        /// null check.
        /// </summary>
        public Dictionary<string, string> GetUserDetails() => RegistrationAccess.GetUserDetails() ?? new Dictionary<string, string>();
    }
}
