/*
 * Defines the data contracts exchanged with a software service: app kit items, organisation and
 * user details, product key records and status, help menus, lot rollback, key renewal, software
 * details and errors. Every class keeps its values in private fields exposed through DataMember
 * properties. Each setter stores and notifies only when the new value differs, by reference for
 * objects and strings and by Equals for value types. Every class carries ExtensionData, inherited
 * in SO_UserDetails, so members the serializer does not recognise survive a read followed by a
 * write. Some contracts nest others: SO_HelpMenu holds HelpMenuItem entries, SO_ProductKeyRenew
 * holds two SO_ProductKey values, SO_SoftwareDetails holds an Error, and SO_UserDetails extends
 * SO_OrgDetails.
 */
namespace Dorvodor.Hds.Shell.SoftwareServiceReference {
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_AppKitItem", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_AppKitItem : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Backing store for ExtensionData. The data contract serializer fills it on read with
        /// elements it cannot map to a DataMember and writes them back on write. NonSerialized
        /// leaves it out of [Serializable] formatting.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// OptionalField lets [Serializable] formatting read an older stream that lacks this field;
        /// the field is then left null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccessKeyField;

        /// <summary>
        /// Any string is accepted as is, including empty or null. Nothing here checks this value
        /// against ProductKey.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KitProductKeyField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductKeyField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// DataMember sets no Name, so the wire element name is the property name. Renaming the
        /// property changes the XML the serializer reads and writes, and the service's elements
        /// then no longer match.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AccessKey {
            get {
                return this.AccessKeyField;
            }
            set {
                // Reference comparison: a new string instance with the same text as the stored one
                // still replaces it and raises "AccessKey", while re-assigning the held instance
                // raises nothing.
                if ((object.ReferenceEquals(this.AccessKeyField, value) != true)) {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
            }
        }

        /// <summary>
        /// Same change rule as AccessKey. Setting null when the field is already null raises
        /// nothing, because two nulls are the same reference.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string KitProductKey {
            get {
                return this.KitProductKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KitProductKeyField, value) != true)) {
                    this.KitProductKeyField = value;
                    this.RaisePropertyChanged("KitProductKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductKey {
            get {
                return this.ProductKeyField;
            }
            set {
                // The notification string has to match the property name exactly; a binding
                // listening for ProductKey refreshes only when it receives that string.
                if ((object.ReferenceEquals(this.ProductKeyField, value) != true)) {
                    this.ProductKeyField = value;
                    this.RaisePropertyChanged("ProductKey");
                }
            }
        }

        /// <summary>
        /// Raised through RaisePropertyChanged with the property name written as a string literal
        /// in each setter, so those literals must follow any property rename or bound UI will not
        /// refresh.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_OrgDetails", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SO_UserDetails))]
    public partial class SO_OrgDetails : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// This field also serves SO_UserDetails, which declares no extension field of its own and
        /// inherits this one.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// Address1 and Address2 are independent members, and either may be null. Nothing here
        /// merges them or requires the first to be filled before the second.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Address1Field;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Address2Field;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CityField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountryField;

        /// <summary>
        /// Country and CountryCode are stored separately. Nothing here keeps them consistent, so a
        /// caller may receive one without the other.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountryCodeField;

        /// <summary>
        /// When the element is absent on read, this keeps the int default of 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ErrorCodeField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgPhoneField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgReferenceField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PostalCodeField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// No DataMember in this class sets Order, so the serializer writes the members in
        /// alphabetical order by name (Address1, Address2, City and so on) and reads them in that
        /// same sequence.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Address1 {
            get {
                return this.Address1Field;
            }
            set {
                // A string equal in text but a different instance counts as a change here and
                // raises "Address1".
                if ((object.ReferenceEquals(this.Address1Field, value) != true)) {
                    this.Address1Field = value;
                    this.RaisePropertyChanged("Address1");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Address2 {
            get {
                return this.Address2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Address2Field, value) != true)) {
                    this.Address2Field = value;
                    this.RaisePropertyChanged("Address2");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string City {
            get {
                return this.CityField;
            }
            set {
                if ((object.ReferenceEquals(this.CityField, value) != true)) {
                    this.CityField = value;
                    this.RaisePropertyChanged("City");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Country {
            get {
                return this.CountryField;
            }
            set {
                if ((object.ReferenceEquals(this.CountryField, value) != true)) {
                    this.CountryField = value;
                    this.RaisePropertyChanged("Country");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryCode {
            get {
                return this.CountryCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CountryCodeField, value) != true)) {
                    this.CountryCodeField = value;
                    this.RaisePropertyChanged("CountryCode");
                }
            }
        }

        /// <summary>
        /// Value-type member: Equals compares numbers, so assigning the held code again raises no
        /// notification.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                // Example: with 0 held, setting 0 does nothing, and setting 3 stores 3 and raises
                // "ErrorCode" once.
                if ((this.ErrorCodeField.Equals(value) != true)) {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }

        /// <summary>
        /// Same reference-based change check as the other strings. Setting null clears the name and
        /// raises a notification only if a name was held.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OrgPhone {
            get {
                return this.OrgPhoneField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgPhoneField, value) != true)) {
                    this.OrgPhoneField = value;
                    this.RaisePropertyChanged("OrgPhone");
                }
            }
        }

        /// <summary>
        /// Kept as the raw string supplied by the caller or the service; no format is checked.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OrgReference {
            get {
                return this.OrgReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgReferenceField, value) != true)) {
                    this.OrgReferenceField = value;
                    this.RaisePropertyChanged("OrgReference");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalCode {
            get {
                return this.PostalCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PostalCodeField, value) != true)) {
                    this.PostalCodeField = value;
                    this.RaisePropertyChanged("PostalCode");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Region {
            get {
                return this.RegionField;
            }
            set {
                // Setting the identical string instance again is ignored; any other instance
                // raises "Region".
                if ((object.ReferenceEquals(this.RegionField, value) != true)) {
                    this.RegionField = value;
                    this.RaisePropertyChanged("Region");
                }
            }
        }

        /// <summary>
        /// SO_UserDetails calls the inherited RaisePropertyChanged, so its four properties notify
        /// through this event as well.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_UserDetails", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_UserDetails : SO_OrgDetails {
        
        /// <summary>
        /// Derived members are serialized after all SO_OrgDetails members. The KnownType attribute
        /// on the base class lets the serializer accept an SO_UserDetails where an SO_OrgDetails is
        /// declared.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FullNameField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserPhoneField;

        /// <summary>
        /// Username and FullName are separate strings, and nothing here derives one from the other.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                // Uses the inherited RaisePropertyChanged, so a handler attached through an
                // SO_OrgDetails reference also receives "Email".
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FullName {
            get {
                return this.FullNameField;
            }
            set {
                // A new instance with identical text still triggers "FullName"; only the very same
                // instance is skipped.
                if ((object.ReferenceEquals(this.FullNameField, value) != true)) {
                    this.FullNameField = value;
                    this.RaisePropertyChanged("FullName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string UserPhone {
            get {
                return this.UserPhoneField;
            }
            set {
                // UserPhone sits alongside the inherited OrgPhone, and the two are never
                // reconciled here.
                if ((object.ReferenceEquals(this.UserPhoneField, value) != true)) {
                    this.UserPhoneField = value;
                    this.RaisePropertyChanged("UserPhone");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Username {
            get {
                return this.UsernameField;
            }
            set {
                // Same reference-based check: null over null raises nothing, and null over a held
                // name raises "Username".
                if ((object.ReferenceEquals(this.UsernameField, value) != true)) {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ProductKeyService", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class ProductKeyService : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Carries unknown elements from a read through to the next write, so contract members
        /// added on the service side are not lost in a round trip.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccessKeyField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ConfigurationField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptionKeyField;

        /// <summary>
        /// Non-nullable DateTime: when the element is absent, it keeps default(DateTime), which
        /// equals DateTime.MinValue, rather than null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpirationDtField;

        /// <summary>
        /// Nullable, so a missing or nil value reads as null. SO_LotRollback's LotId is a plain
        /// int, so null cannot be carried there.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LotIdField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartNumberField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProcessTypeField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductKeyField;

        /// <summary>
        /// When the element is absent, this keeps the int default of 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SerialNumberField;

        /// <summary>
        /// Nullable double, so fractional lengths such as 1.5 fit, and null means no value was
        /// supplied.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> SubLengthInMonthsField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AccessKey {
            get {
                return this.AccessKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.AccessKeyField, value) != true)) {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Configuration {
            get {
                return this.ConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.ConfigurationField, value) != true)) {
                    this.ConfigurationField = value;
                    this.RaisePropertyChanged("Configuration");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EncryptionKey {
            get {
                return this.EncryptionKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptionKeyField, value) != true)) {
                    this.EncryptionKeyField = value;
                    this.RaisePropertyChanged("EncryptionKey");
                }
            }
        }

        /// <summary>
        /// DateTime.Equals compares ticks only. A value that differs only in Kind counts as equal,
        /// so it is not stored and the old Kind stays.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExpirationDt {
            get {
                return this.ExpirationDtField;
            }
            set {
                // Example: with MinValue held, assigning MinValue raises nothing. Assigning any
                // later instant stores it and raises "ExpirationDt".
                if ((this.ExpirationDtField.Equals(value) != true)) {
                    this.ExpirationDtField = value;
                    this.RaisePropertyChanged("ExpirationDt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LotId {
            get {
                return this.LotIdField;
            }
            set {
                // Nullable Equals: null over null raises nothing, 5 over null raises "LotId", and
                // 5 over 5 raises nothing.
                if ((this.LotIdField.Equals(value) != true)) {
                    this.LotIdField = value;
                    this.RaisePropertyChanged("LotId");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PartNumber {
            get {
                return this.PartNumberField;
            }
            set {
                // Reference check on the string, like the other text members of this contract.
                if ((object.ReferenceEquals(this.PartNumberField, value) != true)) {
                    this.PartNumberField = value;
                    this.RaisePropertyChanged("PartNumber");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessType {
            get {
                return this.ProcessTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ProcessTypeField, value) != true)) {
                    this.ProcessTypeField = value;
                    this.RaisePropertyChanged("ProcessType");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductKey {
            get {
                return this.ProductKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductKeyField, value) != true)) {
                    this.ProductKeyField = value;
                    this.RaisePropertyChanged("ProductKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                // The int is compared by value, so re-sending the same serial number raises no
                // notification.
                if ((this.SerialNumberField.Equals(value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> SubLengthInMonths {
            get {
                return this.SubLengthInMonthsField;
            }
            set {
                // Nullable double Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so
                // those assignments raise nothing.
                if ((this.SubLengthInMonthsField.Equals(value) != true)) {
                    this.SubLengthInMonthsField = value;
                    this.RaisePropertyChanged("SubLengthInMonths");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Fired once per effective change; a setter that finds the value unchanged does not raise
        /// it.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ProductKeyStatus", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class ProductKeyStatus : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceDetailField;

        /// <summary>
        /// Here the expiration is a string, unlike the DateTime in ProductKeyService. The text is
        /// kept exactly as received, and no date parsing happens in this class.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExpirationDtField;

        /// <summary>
        /// When the element is absent, this keeps false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSubscriptionField;

        /// <summary>
        /// Any string the service sends is kept as is; no set of allowed values is enforced here.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyStatusField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartNameField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartNumberField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductKeyField;

        /// <summary>
        /// Also kept as unparsed text, like ExpirationDt in this class.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistrationDtField;

        /// <summary>
        /// Defaults to 0 when the element is absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ResultField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SerialNumberField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> SubLengthInMonthsField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ToolIdField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceDetail {
            get {
                return this.DeviceDetailField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceDetailField, value) != true)) {
                    this.DeviceDetailField = value;
                    this.RaisePropertyChanged("DeviceDetail");
                }
            }
        }

        /// <summary>
        /// Because this is a string, the change check compares references: the same text in a new
        /// instance still raises "ExpirationDt".
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ExpirationDt {
            get {
                return this.ExpirationDtField;
            }
            set {
                if ((object.ReferenceEquals(this.ExpirationDtField, value) != true)) {
                    this.ExpirationDtField = value;
                    this.RaisePropertyChanged("ExpirationDt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSubscription {
            get {
                return this.IsSubscriptionField;
            }
            set {
                // A bool compares by value: setting true over true raises nothing, and setting
                // false over true raises one notification.
                if ((this.IsSubscriptionField.Equals(value) != true)) {
                    this.IsSubscriptionField = value;
                    this.RaisePropertyChanged("IsSubscription");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyStatus {
            get {
                return this.KeyStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyStatusField, value) != true)) {
                    this.KeyStatusField = value;
                    this.RaisePropertyChanged("KeyStatus");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PartName {
            get {
                return this.PartNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PartNameField, value) != true)) {
                    this.PartNameField = value;
                    this.RaisePropertyChanged("PartName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PartNumber {
            get {
                return this.PartNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.PartNumberField, value) != true)) {
                    this.PartNumberField = value;
                    this.RaisePropertyChanged("PartNumber");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductKey {
            get {
                return this.ProductKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductKeyField, value) != true)) {
                    this.ProductKeyField = value;
                    this.RaisePropertyChanged("ProductKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistrationDt {
            get {
                return this.RegistrationDtField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistrationDtField, value) != true)) {
                    this.RegistrationDtField = value;
                    this.RaisePropertyChanged("RegistrationDt");
                }
            }
        }

        /// <summary>
        /// Changing from 0 to any other number raises "Result"; assigning the same number again
        /// raises nothing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Result {
            get {
                return this.ResultField;
            }
            set {
                if ((this.ResultField.Equals(value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((this.SerialNumberField.Equals(value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }

        /// <summary>
        /// Uses the same nullable double comparison as ProductKeyService, so null over null and NaN
        /// over NaN raise nothing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> SubLengthInMonths {
            get {
                return this.SubLengthInMonthsField;
            }
            set {
                if ((this.SubLengthInMonthsField.Equals(value) != true)) {
                    this.SubLengthInMonthsField = value;
                    this.RaisePropertyChanged("SubLengthInMonths");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ToolId {
            get {
                return this.ToolIdField;
            }
            set {
                // Reference check on the string, like the other text members here.
                if ((object.ReferenceEquals(this.ToolIdField, value) != true)) {
                    this.ToolIdField = value;
                    this.RaisePropertyChanged("ToolId");
                }
            }
        }

        /// <summary>
        /// Notifications use the literal names in the setters, so bindings must use the same
        /// property names.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_HelpMenu", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_HelpMenu : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoryField;

        /// <summary>
        /// Null when the element is absent. An empty array and null are different values here and
        /// are not normalised.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private HelpMenuItem[] ItemsField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Category {
            get {
                return this.CategoryField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryField, value) != true)) {
                    this.CategoryField = value;
                    this.RaisePropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// The array is stored as given. Replacing an element inside it raises nothing, because
        /// only the array reference is compared.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public HelpMenuItem[] Items {
            get {
                return this.ItemsField;
            }
            set {
                // Example: assigning a new array with the same items raises "Items", and
                // re-assigning the held array raises nothing.
                if ((object.ReferenceEquals(this.ItemsField, value) != true)) {
                    this.ItemsField = value;
                    this.RaisePropertyChanged("Items");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="HelpMenuItem", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class HelpMenuItem : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        /// <summary>
        /// Held as a plain string; nothing here checks that it forms a valid URI.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LinkField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MiscDataField;

        /// <summary>
        /// Same as Link: the text is kept as supplied, and null is allowed.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ThumbLinkField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Link {
            get {
                return this.LinkField;
            }
            set {
                if ((object.ReferenceEquals(this.LinkField, value) != true)) {
                    this.LinkField = value;
                    this.RaisePropertyChanged("Link");
                }
            }
        }

        /// <summary>
        /// A free-form string that this class neither parses nor checks.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MiscData {
            get {
                return this.MiscDataField;
            }
            set {
                if ((object.ReferenceEquals(this.MiscDataField, value) != true)) {
                    this.MiscDataField = value;
                    this.RaisePropertyChanged("MiscData");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ThumbLink {
            get {
                return this.ThumbLinkField;
            }
            set {
                if ((object.ReferenceEquals(this.ThumbLinkField, value) != true)) {
                    // A new string instance with the same text still raises "ThumbLink".
                    this.ThumbLinkField = value;
                    this.RaisePropertyChanged("ThumbLink");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_LotRollback", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_LotRollback : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccessKeyField;

        /// <summary>
        /// A plain int, so an absent element leaves 0; a caller cannot tell that apart from a real
        /// 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LotIdField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AccessKey {
            get {
                return this.AccessKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.AccessKeyField, value) != true)) {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LotId {
            get {
                return this.LotIdField;
            }
            set {
                // Example: setting 12 over 0 raises "LotId", and setting 12 again raises nothing.
                if ((this.LotIdField.Equals(value) != true)) {
                    this.LotIdField = value;
                    this.RaisePropertyChanged("LotId");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_ProductKeyRenew", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_ProductKeyRenew : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccessKeyField;

        /// <summary>
        /// Consume and Renew each hold a separate SO_ProductKey, and either may be null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private SO_ProductKey ConsumeField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private SO_ProductKey RenewField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AccessKey {
            get {
                return this.AccessKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.AccessKeyField, value) != true)) {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SO_ProductKey Consume {
            get {
                return this.ConsumeField;
            }
            set {
                // Only the reference is compared. Changing a field on the held SO_ProductKey
                // raises nothing here, although that object raises its own PropertyChanged.
                if ((object.ReferenceEquals(this.ConsumeField, value) != true)) {
                    this.ConsumeField = value;
                    this.RaisePropertyChanged("Consume");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SO_ProductKey Renew {
            get {
                return this.RenewField;
            }
            set {
                // Assigning a new SO_ProductKey with identical contents still counts as a change,
                // because object equality is by reference.
                if ((object.ReferenceEquals(this.RenewField, value) != true)) {
                    this.RenewField = value;
                    this.RaisePropertyChanged("Renew");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_ProductKey", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_ProductKey : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductKeyField;

        /// <summary>
        /// A plain int that defaults to 0 when the element is absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SerialNumberField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductKey {
            get {
                return this.ProductKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductKeyField, value) != true)) {
                    this.ProductKeyField = value;
                    this.RaisePropertyChanged("ProductKey");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                // The int is compared by value, so re-assigning the same serial number raises no
                // notification.
                if ((this.SerialNumberField.Equals(value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SO_SoftwareDetails", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_SoftwareDetails : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// Non-nullable DateTime: when the element is absent, it stays DateTime.MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ActivationRenewedDtField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EquipmentDetailField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ErrorCodeField;

        /// <summary>
        /// ErrorCode and ErrorDetail are separate members; a reply may fill either, both or
        /// neither, and nothing here links them.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Error ErrorDetailField;

        /// <summary>
        /// A plain int that defaults to 0 when the element is absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int GracePeriodField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSubscriptionField;

        /// <summary>
        /// Defaults to false when the element is absent, so a reply that omits it reads as not
        /// valid.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsValidField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime RegisterDtField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime SubscriptionEndDtField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ActivationRenewedDt {
            get {
                return this.ActivationRenewedDtField;
            }
            set {
                // DateTime.Equals compares ticks only, so an assignment that differs only in Kind
                // is treated as no change and is not stored.
                if ((this.ActivationRenewedDtField.Equals(value) != true)) {
                    this.ActivationRenewedDtField = value;
                    this.RaisePropertyChanged("ActivationRenewedDt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EquipmentDetail {
            get {
                return this.EquipmentDetailField;
            }
            set {
                if ((object.ReferenceEquals(this.EquipmentDetailField, value) != true)) {
                    this.EquipmentDetailField = value;
                    this.RaisePropertyChanged("EquipmentDetail");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                if ((this.ErrorCodeField.Equals(value) != true)) {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Error ErrorDetail {
            get {
                return this.ErrorDetailField;
            }
            set {
                // Reference check on the nested Error: replacing it with a new object raises
                // "ErrorDetail", even when the contents are the same.
                if ((object.ReferenceEquals(this.ErrorDetailField, value) != true)) {
                    this.ErrorDetailField = value;
                    this.RaisePropertyChanged("ErrorDetail");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int GracePeriod {
            get {
                return this.GracePeriodField;
            }
            set {
                if ((this.GracePeriodField.Equals(value) != true)) {
                    this.GracePeriodField = value;
                    this.RaisePropertyChanged("GracePeriod");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSubscription {
            get {
                return this.IsSubscriptionField;
            }
            set {
                if ((this.IsSubscriptionField.Equals(value) != true)) {
                    this.IsSubscriptionField = value;
                    this.RaisePropertyChanged("IsSubscription");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsValid {
            get {
                return this.IsValidField;
            }
            set {
                // Example: setting true over the default false raises "IsValid", and setting true
                // again raises nothing.
                if ((this.IsValidField.Equals(value) != true)) {
                    this.IsValidField = value;
                    this.RaisePropertyChanged("IsValid");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RegisterDt {
            get {
                return this.RegisterDtField;
            }
            set {
                if ((this.RegisterDtField.Equals(value) != true)) {
                    this.RegisterDtField = value;
                    this.RaisePropertyChanged("RegisterDt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SubscriptionEndDt {
            get {
                return this.SubscriptionEndDtField;
            }
            set {
                if ((this.SubscriptionEndDtField.Equals(value) != true)) {
                    this.SubscriptionEndDtField = value;
                    this.RaisePropertyChanged("SubscriptionEndDt");
                }
            }
        }

        /// <summary>
        /// Each notification names one property, so a listener that needs several values has to
        /// read them itself after the event.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Error", Namespace="http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class Error : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// Defaults to 0 when the element is absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ErrorCodeField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorHeaderField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;

        /// <summary>
        /// Defaults to false when the element is absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HideDetailField;

        /// <summary>
        /// A plain string filled by whatever the service sends. It is not tied to System.Exception,
        /// and Error does not derive from Exception.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StackTraceField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                if ((this.ErrorCodeField.Equals(value) != true)) {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorHeader {
            get {
                return this.ErrorHeaderField;
            }
            set {
                // A new string instance with the same header text still raises "ErrorHeader".
                if ((object.ReferenceEquals(this.ErrorHeaderField, value) != true)) {
                    this.ErrorHeaderField = value;
                    this.RaisePropertyChanged("ErrorHeader");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HideDetail {
            get {
                return this.HideDetailField;
            }
            set {
                // The bool is compared by value: only an actual flip between true and false raises
                // "HideDetail".
                if ((this.HideDetailField.Equals(value) != true)) {
                    this.HideDetailField = value;
                    this.RaisePropertyChanged("HideDetail");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StackTrace {
            get {
                return this.StackTraceField;
            }
            set {
                if ((object.ReferenceEquals(this.StackTraceField, value) != true)) {
                    this.StackTraceField = value;
                    this.RaisePropertyChanged("StackTrace");
                }
            }
        }

        /// <summary>
        /// Raised through RaisePropertyChanged with the literal property names, like the other
        /// contracts here.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
