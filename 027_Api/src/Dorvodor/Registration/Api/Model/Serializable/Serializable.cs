/*
 * Declares plain data classes shaped for XmlSerializer: API credentials, connection settings,
 * tamper data, app and master configuration, saved settings, and organisation and user details.
 * Element names come from XmlElement attributes where present and otherwise from the property
 * names, so one document can mix camelCase and PascalCase elements. Five classes share the root
 * name Fields, so the reader must pick the target type itself. Every class is only fields behind
 * get/set properties with no checks, so any value that parses is taken as is.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Dorvodor.Registration.Api.Model.Serializable
{
    /// <summary>
    /// Serializable marks the type for runtime formatters; XmlSerializer ignores it and relies on
    /// the public properties and the implicit parameterless constructor.
    /// </summary>
    [Serializable]
    [XmlRoot("ApiInfo")]
    public class ApiInfo
    {
        #region Member Variables

        private string _accessKey;
        private string _infoKey;
        private string _orgRef;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// The element names match the property names exactly, so these attributes only keep the
        /// XML stable if a property is renamed.
        /// </summary>
        [XmlElement("AccessKey")]
        public string AccessKey { get { return _accessKey; } set { _accessKey = value; } }
        [XmlElement("InfoKey")]
        public string InfoKey { get { return _infoKey; } set { _infoKey = value; } }
        [XmlElement("OrgRef")]
        public string OrgRef { get { return _orgRef; } set { _orgRef = value; } }

        #endregion Properties
    }

    /// <summary>
    /// No property carries XmlElement, so the elements are named Tier, UpdateZone and
    /// LegacySoftwareTier, and renaming a property changes the XML it reads and writes.
    /// </summary>
    [Serializable]
    [XmlRoot("Fields")]
    public class FieldsConnectionSettings
    {
        #region Member Variables

        private string _tier;
        private string _updateZone;
        private string _legacySoftwareTier;

        #endregion Member Variables

        #region Properties

        public string Tier { get { return _tier; } set { _tier = value; } }
        public string UpdateZone { get { return _updateZone; } set { _updateZone = value; } }
        public string LegacySoftwareTier { get { return _legacySoftwareTier; } set { _legacySoftwareTier = value; } }

        #endregion Properties
    }

    /// <summary>
    /// Five properties map to camelCase elements. ServerTime and ServerTimeDrift have no attribute
    /// and map to PascalCase elements, so camelCase versions of those two would be ignored and
    /// leave defaults.
    /// </summary>
    [Serializable]
    [XmlRoot("Fields")]
    public class FieldsTamperData
    {
        #region Member Variables

        private bool _clockFault;
        private bool _createdAtRuntime;
        private int _appId;
        private string _activationCode;
        private int _startupClockTamperCount;
        private DateTime _serverTime;
        private int _serverTimeDrift;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// XML names are case-sensitive, so a clockFault element fills this property but a
        /// ClockFault element does not.
        /// </summary>
        [XmlElement("clockFault")]
        public bool ClockFault { get { return _clockFault; } set { _clockFault = value; } }
        [XmlElement("createdAtRuntime")]
        public bool CreatedAtRuntime { get { return _createdAtRuntime; } set { _createdAtRuntime = value; } }
        [XmlElement("appId")]
        public int AppId { get { return _appId; } set { _appId = value; } }
        [XmlElement("activationCode")]
        public string ActivationCode { get { return _activationCode; } set { _activationCode = value; } }
        [XmlElement("startupClockTamperCount")]
        public int StartupClockTamperCount { get { return _startupClockTamperCount; } set { _startupClockTamperCount = value; } }

        /// <summary>
        /// XmlSerializer writes a DateTime as xs:dateTime text, and a missing element leaves
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ServerTime { get { return _serverTime; } set { _serverTime = value; } }
        public int ServerTimeDrift { get { return _serverTimeDrift; } set { _serverTimeDrift = value; } }

        #endregion Properties
    }

    /// <summary>
    /// Most properties use camelCase elements. ApplicationId, SplashLogoBackColor,
    /// SplashFlasherColors, EndpointOverride, the three message overrides,
    /// ActivationCodeRecheckPeriodLengthDays and InvalidLoginAttemptMessageOverride have no
    /// XmlElement and use their PascalCase property names.
    /// </summary>
    [Serializable]
    [XmlRoot("Fields")]
    public class FieldsAppConfig
    {
        #region Member Variables

        private int _applicationId;
        private string _availableCultures;
        private string _customerServicePhoneList;
        private string _registrationTerms;
        private string _customerServiceEmail;
        private string _customerServiceFax;
        private string _invalidRegistrationMessage;
        private string _backColor;
        private string _splashLogoBackColor;
        private string _splashFlasherColors;
        private bool _closeOnDecommission;
        private string _productName;
        private bool _backupPreviousInstall;
        private int _connectedClockErrorLimitMinutes;
        private int _startupClockSetbackHoursLimit;
        private int _runtimeClockSetbackHoursLimit;
        private int _warningPeriodLengthDays;
        private int _nagPeriodLengthDays;
        private string _endpointOverride;
        private string _activationCodeWarningMessageOverride;
        private string _subscriptionWarningMessageOverride;
        private string _subscriptionEndedMessageOverride;
        private uint _activationCodeRecheckPeriodLengthDays;
        private string _invalidLoginAttemptMessageOverride;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// With no attribute this reads an ApplicationId element, not applicationId; a missing
        /// element leaves 0.
        /// </summary>
        public int ApplicationId { get { return _applicationId; } set { _applicationId = value; } }
        /// <summary>
        /// Kept as one string, so any list it holds arrives unsplit and must be broken up by
        /// whoever reads it.
        /// </summary>
        [XmlElement("availableCultures")]
        public string AvailableCultures { get { return _availableCultures; } set { _availableCultures = value; } }
        [XmlElement("customerServicePhoneList")]
        public string CustomerServicePhoneList { get { return _customerServicePhoneList; } set { _customerServicePhoneList = value; } }
        [XmlElement("registrationTerms")]
        public string RegistrationTerms { get { return _registrationTerms; } set { _registrationTerms = value; } }
        [XmlElement("customerServiceEmail")]
        public string CustomerServiceEmail { get { return _customerServiceEmail; } set { _customerServiceEmail = value; } }
        [XmlElement("customerServiceFax")]
        public string CustomerServiceFax { get { return _customerServiceFax; } set { _customerServiceFax = value; } }
        [XmlElement("invalidRegistrationMessage")]
        public string InvalidRegistrationMessage { get { return _invalidRegistrationMessage; } set { _invalidRegistrationMessage = value; } }
        [XmlElement("backColor")]
        public string BackColor { get { return _backColor; } set { _backColor = value; } }
        public string SplashLogoBackColor { get { return _splashLogoBackColor; } set { _splashLogoBackColor = value; } }
        public string SplashFlasherColors { get { return _splashFlasherColors; } set { _splashFlasherColors = value; } }
        /// <summary>
        /// A missing element leaves false, so leaving it out of the XML is the same as writing
        /// false.
        /// </summary>
        [XmlElement("closeOnDecommission")]
        public bool CloseOnDecommission { get { return _closeOnDecommission; } set { _closeOnDecommission = value; } }

        [XmlElement("productName")]
        public string ProductName { get { return _productName; } set { _productName = value; } }
        [XmlElement("backupPreviousInstall")]
        public bool BackupPreviousInstall { get { return _backupPreviousInstall; } set { _backupPreviousInstall = value; } }
        /// <summary>
        /// This limit and the three ints after it are plain values in the units their names give
        /// (minutes, hours, days), and nothing here rejects zero or negative numbers.
        /// </summary>
        [XmlElement("connectedClockErrorLimitMinutes")]
        public int ConnectedClockErrorLimitMinutes { get { return _connectedClockErrorLimitMinutes; } set { _connectedClockErrorLimitMinutes = value; } }
        [XmlElement("startupClockSetbackHoursLimit")]
        public int StartupClockSetbackHoursLimit { get { return _startupClockSetbackHoursLimit; } set { _startupClockSetbackHoursLimit = value; } }
        [XmlElement("runtimeClockSetbackHoursLimit")]
        public int RuntimeClockSetbackHoursLimit { get { return _runtimeClockSetbackHoursLimit; } set { _runtimeClockSetbackHoursLimit = value; } }
        [XmlElement("warningPeriodLengthDays")]
        public int WarningPeriodLengthDays { get { return _warningPeriodLengthDays; } set { _warningPeriodLengthDays = value; } }
        [XmlElement("nagPeriodLengthDays")]
        public int NagPeriodLengthDays { get { return _nagPeriodLengthDays; } set { _nagPeriodLengthDays = value; } }
        /// <summary>
        /// Unchecked text: an empty element gives an empty string and a missing one gives null, so
        /// callers must handle both.
        /// </summary>
        public string EndpointOverride { get { return _endpointOverride; } set { _endpointOverride = value; } }
        public string ActivationCodeWarningMessageOverride { get { return _activationCodeWarningMessageOverride; } set { _activationCodeWarningMessageOverride = value; } }
        public string SubscriptionWarningMessageOverride { get { return _subscriptionWarningMessageOverride; } set { _subscriptionWarningMessageOverride = value; } }
        public string SubscriptionEndedMessageOverride { get { return _subscriptionEndedMessageOverride; } set { _subscriptionEndedMessageOverride = value; } }
        /// <summary>
        /// Unsigned, so a negative number in the XML makes XmlSerializer fail the whole
        /// deserialization instead of storing it.
        /// </summary>
        public uint ActivationCodeRecheckPeriodLengthDays { get { return _activationCodeRecheckPeriodLengthDays; } set { _activationCodeRecheckPeriodLengthDays = value; } }
        public string InvalidLoginAttemptMessageOverride { get { return _invalidLoginAttemptMessageOverride; } set { _invalidLoginAttemptMessageOverride = value; } }
        #endregion Properties
    }

    /// <summary>
    /// Shares the Fields root name, but no property has XmlElement, so all seven elements use
    /// PascalCase property names.
    /// </summary>
    [Serializable]
    [XmlRoot("Fields")]
    public class FieldsMasterConfig
    {
        #region Member Variables

        private string _tierEndpoint;
        private string _tierEndpointBeta;
        private string _tierEndpointStage;
        private string _registrationService;
        private string _createAccount;
        private string _recoverUsername;
        private string _recoverPassword;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// Endpoints are plain strings rather than Uri, so XmlSerializer does not check their
        /// format; choosing among the three variants is left to the code that reads this object.
        /// </summary>
        public string TierEndpoint { get { return _tierEndpoint; } set { _tierEndpoint = value; } }
        public string TierEndpointBeta { get { return _tierEndpointBeta; } set { _tierEndpointBeta = value; } }
        public string TierEndpointStage { get { return _tierEndpointStage; } set { _tierEndpointStage = value; } }
        public string RegistrationService { get { return _registrationService; } set { _registrationService = value; } }
        public string CreateAccount { get { return _createAccount; } set { _createAccount = value; } }
        public string RecoverUsername { get { return _recoverUsername; } set { _recoverUsername = value; } }
        public string RecoverPassword { get { return _recoverPassword; } set { _recoverPassword = value; } }

        #endregion Properties
    }

    /// <summary>
    /// Mostly camelCase elements, with five PascalCase exceptions noted below; versions, dates and
    /// flags are split into primitive fields so each maps to one simple element.
    /// </summary>
    [Serializable]
    [XmlRoot("Fields")]
    public class FieldsSettings
    {
        #region Member Variables

        private int _majorVersion;
        private int _minorVersion;
        private int _buildVersion;
        private int _revisionVersion;
        private string _language;
        private string _activationCode;
        private string _productKey;
        private long _shutdownTimeCheckTicks;
        private long _lastUpdateCheckTicks;
        private bool _expired;
        private long _subscriptionEndDateTicks;
        private long _nagDateTicks;
        private int _doNotShowUpgradeMajorVersion;
        private bool _remindUpgradeLater;
        private int _productSerialNumber;
        private bool _reportedInstall;
        private bool _subscription;
        private int _gracePeriod;
        private long _activationCodeRecheckDateTicks;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// The version is split into four int elements, and a missing part deserializes as 0, so a
        /// file with only majorVersion 2 reads back as 2, 0, 0, 0.
        /// </summary>
        [XmlElement("majorVersion")]
        public int MajorVersion { get { return _majorVersion; } set { _majorVersion = value; } }

        [XmlElement("minorVersion")]
        public int MinorVersion { get { return _minorVersion; } set { _minorVersion = value; } }

        [XmlElement("buildVersion")]
        public int BuildVersion { get { return _buildVersion; } set { _buildVersion = value; } }

        [XmlElement("revisionVersion")]
        public int RevisionVersion { get { return _revisionVersion; } set { _revisionVersion = value; } }

        [XmlElement("language")]
        public string Language { get { return _language; } set { _language = value; } }

        [XmlElement("activationCode")]
        public string ActivationCode { get { return _activationCode; } set { _activationCode = value; } }

        [XmlElement("productKey")]
        public string ProductKey { get { return _productKey; } set { _productKey = value; } }

        /// <summary>
        /// Times are kept as long tick counts rather than DateTime, so the XML holds a plain
        /// integer with no date text format or time-zone marker to parse.
        /// </summary>
        [XmlElement("shutdownTimeCheckTicks")]
        public long ShutdownTimeCheckTicks { get { return _shutdownTimeCheckTicks; } set { _shutdownTimeCheckTicks = value; } }

        [XmlElement("lastUpdateCheckTicks")]
        public long LastUpdateCheckTicks { get { return _lastUpdateCheckTicks; } set { _lastUpdateCheckTicks = value; } }

        [XmlElement("expired")]
        public bool Expired { get { return _expired; } set { _expired = value; } }

        /// <summary>
        /// No attribute, so this element is SubscriptionEndDateTicks in PascalCase, unlike its
        /// camelCase neighbours; the same holds for ReportedInstall, Subscription, GracePeriod and
        /// ActivationCodeRecheckDateTicks.
        /// </summary>
        public long SubscriptionEndDateTicks { get { return _subscriptionEndDateTicks; } set { _subscriptionEndDateTicks = value; } }

        [XmlElement("nagDateTicks")]
        public long NagDateTicks { get { return _nagDateTicks; } set { _nagDateTicks = value; } }

        [XmlElement("doNotShowUpgradeMajorVersion")]
        public int DoNotShowUpgradeMajorVersion { get { return _doNotShowUpgradeMajorVersion; } set { _doNotShowUpgradeMajorVersion = value; } }

        [XmlElement("remindUpgradeLater")]
        public bool RemindUpgradeLater { get { return _remindUpgradeLater; } set { _remindUpgradeLater = value; } }

        /// <summary>
        /// A plain int, so an absent serial number cannot be told apart from 0 in this field.
        /// </summary>
        [XmlElement("productSerialNumber")]
        public int ProductSerialNumber { get { return _productSerialNumber; } set { _productSerialNumber = value; } }

        public bool ReportedInstall { get { return _reportedInstall; } set { _reportedInstall = value; } }

        public bool Subscription { get { return _subscription; } set { _subscription = value; } }

        public int GracePeriod { get { return _gracePeriod; } set { _gracePeriod = value; } }

        public long ActivationCodeRecheckDateTicks { get { return _activationCodeRecheckDateTicks; } set { _activationCodeRecheckDateTicks = value; } }

        #endregion Properties
    }

    /// <summary>
    /// No XmlRoot, so XmlSerializer uses the type name OrgInfo as the root and the property names
    /// as element names.
    /// </summary>
    [Serializable]
    public class OrgInfo
    {
        #region Member Variables

        private string _companyName;
        private string _countryCode;
        private string _address;
        private string _address2;
        private string _city;
        private string _region;
        private string _postalCode;
        private string _deviceName;
        private string _orgName;
        private bool _ursFound;

        #endregion Member Variables

        #region Properties

        public string CompanyName { get { return _companyName; } set { _companyName = value; } }
        public string CountryCode { get { return _countryCode; } set { _countryCode = value; } }
        public string Address { get { return _address; } set { _address = value; } }
        public string Address2 { get { return _address2; } set { _address2 = value; } }
        public string City { get { return _city; } set { _city = value; } }
        public string Region { get { return _region; } set { _region = value; } }
        public string PostalCode { get { return _postalCode; } set { _postalCode = value; } }
        public string DeviceName { get { return _deviceName; } set { _deviceName = value; } }
        public string OrgName { get { return _orgName; } set { _orgName = value; } }
        public bool UrsFound { get { return _ursFound; } set { _ursFound = value; } }

        #endregion Properties
    }

    /// <summary>
    /// Like OrgInfo, the root defaults to the type name UserInfo, and the elements use PascalCase
    /// property names.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        #region Member Variables

        private string _username;
        private string _fullName;
        private string _email;
        private string _phoneNumber;
        private string _orgReference;

        #endregion Member Variables

        #region Properties

        public string Username { get { return _username; } set { _username = value; } }
        public string FullName { get { return _fullName; } set { _fullName = value; } }
        public string Email { get { return _email; } set { _email = value; } }
        public string PhoneNumber { get { return _phoneNumber; } set { _phoneNumber = value; } }
        /// <summary>
        /// User keeps a separate OrgReference property of its own, so setting one does not change
        /// the other.
        /// </summary>
        public string OrgReference { get { return _orgReference; } set { _orgReference = value; } }

        #endregion Properties
    }
}
