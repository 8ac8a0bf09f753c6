using System;
using System.Collections.Generic;
using System.Windows.Media;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.SoftwareServiceReference;
using Dorvodor.Hds.Shell.Services;
using GalaSoft.MvvmLight.Messaging;

/// <summary>
/// Settings held in memory and exposed through ISettingsService. Saved is the change signal other
/// parts of the shell can subscribe to.
/// </summary>
internal class FileSettings : ISettingsService
{
    /// <summary>
    /// File name of the persisted settings. Renaming it makes an existing install start from
    /// defaults.
    /// </summary>
    private const string settingsFile = "settings.config";

    #region Elements
    /// <summary>
    /// These strings are the keys written to the settings file. Changing one orphans any value
    /// already stored under the old key.
    /// </summary>
    const string CompanyAddressElement = "CompanyAddress";
    const string CompanyCityElement = "CompanyCity";
    const string CompanyCountryElement = "CompanyCountry";
    const string CompanyNameElement = "CompanyName";
    const string CompanyAccountNumberElement = "CompanyAccountNumber";
    const string CompanyLocationCodeElement = "CompanyLocationCode";
    const string CompanyLogoElement = "CompanyLogo";
    const string CompanyPhoneElement = "CompanyPhone";
    const string CompanyStateElement = "CompanyState";
    const string CompanyWebsiteElement = "CompanyWebsite";
    const string CompanyZipElement = "CompanyZip";
    const string DealerAccountElement = "DealerAccount";
    const string DealerLocationElement = "DealerLocation";
    /// <summary>
    /// Same rule as the keys above: existing files carry this exact string.
    /// </summary>
    const string FleetVerifiedTimestampElement = "FleetVerifiedTimestamp";
    #endregion

    private readonly IXvdsClient _xvdsClient;
    private readonly ILogService _logService;
    private readonly SettingsStorage _settingsStorage;
    private Dictionary<string, object> _settings;
    private Dictionary<string, object> _fleetData;

    public event EventHandler Saved;

    public string CompanyName { get; set; }

    public string CompanyAccountNumber { get; set; }

    public string CompanyLocationCode { get; set; }

    public ImageSource CompanyLogo { get; set; }

    /// <summary>
    /// Get-only auto-property, so it can be assigned only in a constructor. It is kept apart from
    /// CompanyLogo, which holds the decoded image.
    /// </summary>
    public byte[] CompanyLogoBytes { get; }

    public string CompanyAddress { get; set; }

    public string CompanyCity { get; set; }

    public string CompanyState { get; set; }

    public string CompanyZip { get; set; }

    public string CompanyCountry { get; set; }

    public string CompanyPhone { get; set; }

    public string CompanyWebsite { get; set; }

    /// <summary>
    /// Get-only like the other computed flags below, so callers cannot set it directly.
    /// </summary>
    public bool OwnerInfoValid { get; }

    public bool UseMetricUnits { get; set; }

    public string LastLmtVehicleSelected { get; set; }

    /// <summary>
    /// A DateTime that was never assigned reads as DateTime.MinValue. Treat that as "never
    /// verified", not as a real time.
    /// </summary>
    public DateTime FleetVerifiedTimestamp { get; set; }

    public DateTime LastReportedInstalledOemApps { get; set; }

    public SharingOption SharingOption { get; set; }

    public string UserGuid { get; set; }

    public string DomainGuid { get; set; }

    public bool IsSharingEnabled { get; }

    public bool UploadToOnCommand { get; set; }

    public bool CollectOemReportData { get; }

    public bool UnitNumberCollectionEnabled { get; set; }

    /// <summary>
    /// Get-only. It is separate from UnitNumberCollectionEnabled, which is the settable switch.
    /// </summary>
    public bool CollectUnitNumber { get; }

    public void Save()
    {
        Saved?.Invoke(this, EventArgs.Empty);
    }

    public bool IsOnCommandSupported()
    {
        return CollectOemReportData;
    }

    public bool ShowDalnemexOwnerInformation()
    {
        return OwnerInfoValid;
    }

    public void DisableVehicleHistorySharing()
    {
        SharingOption = SharingOption.NoSharing;
        Save();
    }

    public bool TestingRp1210API { get; set; }
}
