using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    /// <summary>
    /// The licence part of the about screen: the registration's details, the licence release and the product-key renewal.
    /// </summary>
    public partial class AboutSettingsViewModel
    {
        /// <summary>
        /// Shows the registered product and its owner as the registration service tells them.
        /// </summary>
        private void LoadLicense()
        {
            ProductKey = registrationService.ProductKey;
            ProductSerialNumber = registrationService.ProductSerialNumber;
            ToolId = registrationService.ToolId;
            ProductExpirationDate = registrationService.ProductExpirationDate;
            IsSubscription = ProductExpirationDate != DateTime.MinValue;
            FormattedEndDate = IsSubscription ? ProductExpirationDate.ToString(DateFormat, CultureInfo.CurrentCulture) : string.Empty;

            Dictionary<string, string> details = registrationService.GetUserDetails();
            UserName = Detail(details, nameof(UserName));
            OrgName = Detail(details, nameof(OrgName));
            OrgReference = Detail(details, nameof(OrgReference));
            OrgPhone = Detail(details, nameof(OrgPhone));
            UserPhone = Detail(details, nameof(UserPhone));
            UserEmail = Detail(details, nameof(UserEmail));
            Address = Detail(details, nameof(Address));
            Zone = Detail(details, nameof(Zone));
            IsZoneVisible = !string.IsNullOrEmpty(Zone);
        }

        private static string Detail(Dictionary<string, string> details, string key) => details.TryGetValue(key, out string value) ? value : null;

        /// <summary>
        /// Releases the licence of this tool; the server decides.
        /// </summary>
        private void ReleaseLicense()
        {
            ReleasingLicense = true;
            LicenseReleased = registrationService.ReleaseSoftwareLicense();
            ReleaseLicenseStatusMessage = LicenseReleased ? Strings.LicenceReleased : Strings.FailedToReleaseLicense;
            ReleasingLicense = false;
            LoadLicense();
        }

        /// <summary>
        /// Renews the licence with the new product key and serial number; both are checked for form first, the server decides.
        /// </summary>
        private void RenewLicense()
        {
            if (string.IsNullOrEmpty(NewProductKey) || NewProductKey.Length != ProductKeyLength)
            {
                ExtendLicenseStatusMessage = Strings.ProductKeyInvalid;
                return;
            }
            if (!int.TryParse(NewProductSerialNumber, NumberStyles.None, CultureInfo.InvariantCulture, out int serialNumber))
            {
                ExtendLicenseStatusMessage = Strings.SerialNumberInvalid;
                return;
            }
            RenewingLicense = true;
            LicenseExtended = registrationService.ProductKeyRenew(NewProductKey, serialNumber) == 0;
            ExtendLicenseStatusMessage = LicenseExtended ? Strings.LicenseExtended : Strings.FailedToExtendLicense;
            RenewingLicense = false;
            LoadLicense();
        }
    }
}
