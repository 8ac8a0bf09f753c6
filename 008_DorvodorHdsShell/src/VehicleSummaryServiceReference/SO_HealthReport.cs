/*
 * Holds one health-report message as a data contract: four DataMember properties backed by private
 * fields, plus ExtensionData for members the serializer does not recognise. Each setter stores the
 * value and calls RaisePropertyChanged with the property name only when the value differs. Strings
 * are compared by reference identity and the int by Equals.
 */
namespace Dorvodor.Hds.Shell.VehicleSummaryServiceReference
{


    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "SO_HealthReport", Namespace = "http://schemas.datacontract.org/2004/07/URS.Models")]
    public partial class SO_HealthReport : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// NonSerialized keeps this field out of [Serializable] formatting. The data contract
        /// serializer uses the ExtensionData property instead, so unknown members read in are
        /// written back out unchanged.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AccessKeyField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceDetailField;

        /// <summary>
        /// OptionalField lets [Serializable] formatting read a stream that lacks this field; in
        /// that case ProductId stays 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ProductIdField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReportField;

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
                // Compares references, not contents. Assigning a different string instance with
                // the same text still stores it and raises PropertyChanged, while assigning the
                // same instance, or null over null, raises nothing.
                if ((object.ReferenceEquals(this.AccessKeyField, value) != true)) {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductId {
            get {
                return this.ProductIdField;
            }
            set {
                // The int is compared by value: setting 7 while 7 is held raises nothing, and
                // setting 8 raises one "ProductId" notification.
                if ((this.ProductIdField.Equals(value) != true)) {
                    this.ProductIdField = value;
                    this.RaisePropertyChanged("ProductId");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Report {
            get {
                return this.ReportField;
            }
            set {
                if ((object.ReferenceEquals(this.ReportField, value) != true)) {
                    this.ReportField = value;
                    this.RaisePropertyChanged("Report");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            // The null-conditional call means a setter with no subscribers only stores the value.
            this.PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
