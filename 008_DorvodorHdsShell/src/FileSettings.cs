/*
 * Keeps the shop's details and the user's preferences in memory, fills them once at construction
 * and writes them only when Save is called. Shop details go to an XML file with one child element
 * per non-null value: the logo is stored as base64 PNG and the fleet timestamp in round-trip form.
 * Preferences go to the application's user settings. Save rewrites the whole file, then the user
 * settings, then raises Saved, so a caller changes properties first and saves once. OwnerInfoValid
 * and IsSharingEnabled are recomputed from the current properties on every read.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Windows.Media;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.SoftwareServiceReference;
using Dorvodor.Hds.Shell.Services;
using GalaSoft.MvvmLight.Messaging;

internal class FileSettings : ISettingsService
{
    /// <summary>
    /// Only the file name. The public constructor joins it to a "Shell" folder under the common
    /// application data path, while the internal constructor accepts any full path.
    /// </summary>
    private const string settingsFile = "settings.config";

    #region Elements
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
    const string FleetVerifiedTimestampElement = "FleetVerifiedTimestamp";
    #endregion

    private readonly IXvdsClient _xvdsClient;
    private readonly ILogService _logService;
    private readonly SettingsStorage _settingsStorage;
    /// <summary>
    /// Maps element names to values. After loading, every value is the element's text as a string,
    /// and Save replaces the whole dictionary rather than updating entries.
    /// </summary>
    private Dictionary<string, object> _settings;
    private Dictionary<string, object> _fleetData;

    public event EventHandler Saved;

    public string CompanyName { get; set; }

    public string CompanyAccountNumber { get; set; }

    public string CompanyLocationCode { get; set; }

    public ImageSource CompanyLogo { get; set; }

    /// <summary>
    /// Re-encodes the logo as PNG on every read, so each read allocates a new array. It is null
    /// when no logo is set or when the logo is an ImageSource that is not a BitmapSource.
    /// </summary>
    public byte[] CompanyLogoBytes => CompanyLogo is BitmapSource bitmap ? Encode(bitmap) : null;

    public string CompanyAddress { get; set; }

    public string CompanyCity { get; set; }

    public string CompanyState { get; set; }

    public string CompanyZip { get; set; }

    public string CompanyCountry { get; set; }

    public string CompanyPhone { get; set; }

    public string CompanyWebsite { get; set; }

    /// <summary>
    /// Requires six fields to hold visible text; website and country are not checked. For example,
    /// a phone of "   " makes this false even when the other five are filled.
    /// </summary>
    public bool OwnerInfoValid => new[] { CompanyName, CompanyAddress, CompanyCity, CompanyState, CompanyZip, CompanyPhone }.All(v => !string.IsNullOrWhiteSpace(v));

    public bool UseMetricUnits { get; set; }

    public string LastLmtVehicleSelected { get; set; }

    public DateTime FleetVerifiedTimestamp { get; set; }

    public DateTime LastReportedInstalledOemApps { get; set; }

    public SharingOption SharingOption { get; set; }

    public string UserGuid { get; set; }

    public string DomainGuid { get; set; }

    /// <summary>
    /// True for three of the options only. Any other value, including the None fallback the
    /// constructor uses when parsing fails, counts as sharing off.
    /// </summary>
    public bool IsSharingEnabled => SharingOption == SharingOption.Global || SharingOption == SharingOption.Domain || SharingOption == SharingOption.User;

    public bool UploadToOnCommand { get; set; }

    /// <summary>
    /// Read straight from the application settings on every access. Save never writes it, so this
    /// class cannot change it.
    /// </summary>
    public bool CollectOemReportData => Dorvodor.Hds.Shell.Properties.Settings.Default.CollectOemReportData;

    public bool UnitNumberCollectionEnabled { get; set; }

    public bool CollectUnitNumber => UnitNumberCollectionEnabled;

    /// <summary>
    /// Writes the shop's details to the settings file and the user's choices to the user settings.
    /// </summary>
    public void Save()
    {
        // Rebuilt from the properties on each call, so the file ends up matching the in-memory
        // state, and values that existed only in the old file are dropped. Base64 uses 4
        // characters per 3 bytes, so a 300-byte PNG becomes 400 characters.
        _settings = new Dictionary<string, object>
        {
            { CompanyNameElement, CompanyName }, { CompanyAccountNumberElement, CompanyAccountNumber }, { CompanyLocationCodeElement, CompanyLocationCode },
            { CompanyAddressElement, CompanyAddress }, { CompanyCityElement, CompanyCity }, { CompanyStateElement, CompanyState },
            { CompanyZipElement, CompanyZip }, { CompanyCountryElement, CompanyCountry }, { CompanyPhoneElement, CompanyPhone },
            { CompanyWebsiteElement, CompanyWebsite }, { CompanyLogoElement, CompanyLogoBytes == null ? null : Convert.ToBase64String(CompanyLogoBytes) },
            { FleetVerifiedTimestampElement, FleetVerifiedTimestamp.ToString("o") }
        };
        // Creates the folder when it does not exist yet, so a first save does not fail; when the
        // folder is already there, the call does nothing.
        Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
        // Null values produce no element, which is why the constructor reads them back as null.
        // The file is overwritten in full. If this line throws, the user settings below are not
        // written and Saved is not raised.
        new XElement("Settings", _settings.Where(s => s.Value != null).Select(s => new XElement(s.Key, s.Value))).Save(_fileName);

        var user = Dorvodor.Hds.Shell.Properties.Settings.Default;
        user.UseMetricUnits = UseMetricUnits;
        user.LastLmtVehicleSelected = LastLmtVehicleSelected;
        user.LastReportedInstalledOemApps = LastReportedInstalledOemApps;
        // Stored as the enum name so that the constructor can parse it back with Enum.TryParse.
        user.SharingOption = SharingOption.ToString();
        user.UserGuid = UserGuid;
        user.DomainGuid = DomainGuid;
        user.UploadToOnCommand = UploadToOnCommand;
        user.UnitNumberCollectionEnabled = UnitNumberCollectionEnabled;
        // Written before Saved is raised, so handlers that re-read the settings see both stores
        // already updated.
        user.Save();
        Saved?.Invoke(this, EventArgs.Empty);
    }

    private readonly string _fileName;

    // A folder of its own: GlobalUserSettings opens the settings.config in Paths.CommonApplicationData as a .NET configuration file.
    public FileSettings() : this(Path.Combine(Paths.CommonApplicationData, "Shell", settingsFile))
    {
    }

    /// <summary>
    /// Reads the shop's details from the settings file, where there is one, and the user's choices from the user settings.
    /// </summary>
    internal FileSettings(string fileName)
    {
        _fileName = fileName;
        // With no file, the dictionary is empty and every shop field stays null. Malformed XML
        // makes XElement.Load throw, and two elements with the same name make ToDictionary throw,
        // so construction fails in both cases. Only the element's local name is used as the key.
        _settings = File.Exists(fileName) ? XElement.Load(fileName).Elements().ToDictionary(e => e.Name.LocalName, e => (object)e.Value) : new Dictionary<string, object>();
        // Returns null for a missing key, so a property whose element is absent stays null instead
        // of failing.
        Func<string, string> read = key => _settings.TryGetValue(key, out var value) ? (string)value : null;
        CompanyName = read(CompanyNameElement);
        CompanyAccountNumber = read(CompanyAccountNumberElement);
        CompanyLocationCode = read(CompanyLocationCodeElement);
        CompanyAddress = read(CompanyAddressElement);
        CompanyCity = read(CompanyCityElement);
        CompanyState = read(CompanyStateElement);
        CompanyZip = read(CompanyZipElement);
        CompanyCountry = read(CompanyCountryElement);
        CompanyPhone = read(CompanyPhoneElement);
        CompanyWebsite = read(CompanyWebsiteElement);
        // Decodes the base64 text back to PNG bytes and hands the stream to BitmapFrame.Create,
        // reversing what Save and Encode wrote.
        CompanyLogo = read(CompanyLogoElement) == null ? null : BitmapFrame.Create(new MemoryStream(Convert.FromBase64String(read(CompanyLogoElement))));
        // Save writes the "o" round-trip format, and parsing with RoundtripKind restores the
        // DateTimeKind as well as the ticks. When the element is missing, the value is
        // DateTime.MinValue. Save always writes this element, so it exists after the first save.
        FleetVerifiedTimestamp = read(FleetVerifiedTimestampElement) == null ? DateTime.MinValue : DateTime.Parse(read(FleetVerifiedTimestampElement), null, System.Globalization.DateTimeStyles.RoundtripKind);

        var user = Dorvodor.Hds.Shell.Properties.Settings.Default;
        UseMetricUnits = user.UseMetricUnits;
        LastLmtVehicleSelected = user.LastLmtVehicleSelected;
        LastReportedInstalledOemApps = user.LastReportedInstalledOemApps;
        // Anything that does not parse, such as null or an unknown name, falls back to None, so a
        // bad stored value does not stop loading.
        SharingOption = Enum.TryParse(user.SharingOption, out SharingOption sharing) ? sharing : SharingOption.None;
        UserGuid = user.UserGuid;
        DomainGuid = user.DomainGuid;
        UploadToOnCommand = user.UploadToOnCommand;
        UnitNumberCollectionEnabled = user.UnitNumberCollectionEnabled;
    }

    /// <summary>
    /// Wraps the bitmap in a single PNG frame and returns the encoded bytes.
    /// </summary>
    private static byte[] Encode(BitmapSource bitmap)
    {
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using (var stream = new MemoryStream())
        {
            encoder.Save(stream);
            // ToArray copies the bytes out before the using block disposes the stream.
            return stream.ToArray();
        }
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
        // Changes the property and then calls Save, which writes every current property, so any
        // other unsaved edits are saved along with it.
        SharingOption = SharingOption.NoSharing;
        Save();
    }

    public bool RepairConnectMarketingMessageAcknowledged { get; set; }
    public bool TestingRp1210API { get; set; }
}
