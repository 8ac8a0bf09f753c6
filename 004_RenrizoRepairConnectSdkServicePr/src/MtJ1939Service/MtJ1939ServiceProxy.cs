namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSpnCodesRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FmiCodesRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FaultCodeDetailsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FromUniqueFaultCodeIdRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetComponentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetDtcRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetWiringParentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetWiringComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSaCodesRequest))]
    public partial class ServiceRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string SessionTicketField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string VehicleTypeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionTicket {
            get {
                return this.SessionTicketField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionTicketField, value) != true)) {
                    this.SessionTicketField = value;
                    this.RaisePropertyChanged("SessionTicket");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleType {
            get {
                return this.VehicleTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleTypeField, value) != true)) {
                    this.VehicleTypeField = value;
                    this.RaisePropertyChanged("VehicleType");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSpnCodesRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetSpnCodesRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int SaCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SaCode {
            get {
                return this.SaCodeField;
            }
            set {
                if ((this.SaCodeField.Equals(value) != true)) {
                    this.SaCodeField = value;
                    this.RaisePropertyChanged("SaCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetJ1939FmiCodesRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetJ1939FmiCodesRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int SaCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int SpnCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SaCode {
            get {
                return this.SaCodeField;
            }
            set {
                if ((this.SaCodeField.Equals(value) != true)) {
                    this.SaCodeField = value;
                    this.RaisePropertyChanged("SaCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpnCode {
            get {
                return this.SpnCodeField;
            }
            set {
                if ((this.SpnCodeField.Equals(value) != true)) {
                    this.SpnCodeField = value;
                    this.RaisePropertyChanged("SpnCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetJ1939FaultCodeDetailsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetJ1939FaultCodeDetailsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int FmiCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int SaCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int SpnCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FmiCode {
            get {
                return this.FmiCodeField;
            }
            set {
                if ((this.FmiCodeField.Equals(value) != true)) {
                    this.FmiCodeField = value;
                    this.RaisePropertyChanged("FmiCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SaCode {
            get {
                return this.SaCodeField;
            }
            set {
                if ((this.SaCodeField.Equals(value) != true)) {
                    this.SaCodeField = value;
                    this.RaisePropertyChanged("SaCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpnCode {
            get {
                return this.SpnCodeField;
            }
            set {
                if ((this.SpnCodeField.Equals(value) != true)) {
                    this.SpnCodeField = value;
                    this.RaisePropertyChanged("SpnCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetJ1939FromUniqueFaultCodeIdRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetJ1939FromUniqueFaultCodeIdRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueFaultCodeId {
            get {
                return this.UniqueFaultCodeIdField;
            }
            set {
                if ((this.UniqueFaultCodeIdField.Equals(value) != true)) {
                    this.UniqueFaultCodeIdField = value;
                    this.RaisePropertyChanged("UniqueFaultCodeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetComponentsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetComponentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueFaultCodeId {
            get {
                return this.UniqueFaultCodeIdField;
            }
            set {
                if ((this.UniqueFaultCodeIdField.Equals(value) != true)) {
                    this.UniqueFaultCodeIdField = value;
                    this.RaisePropertyChanged("UniqueFaultCodeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetDtcRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetFacetDtcRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ApplyXsltField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ApplyXslt {
            get {
                return this.ApplyXsltField;
            }
            set {
                if ((this.ApplyXsltField.Equals(value) != true)) {
                    this.ApplyXsltField = value;
                    this.RaisePropertyChanged("ApplyXslt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueFaultCodeId {
            get {
                return this.UniqueFaultCodeIdField;
            }
            set {
                if ((this.UniqueFaultCodeIdField.Equals(value) != true)) {
                    this.UniqueFaultCodeIdField = value;
                    this.RaisePropertyChanged("UniqueFaultCodeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetComponentRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetFacetComponentRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ApplyXsltField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ComponentIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ApplyXslt {
            get {
                return this.ApplyXsltField;
            }
            set {
                if ((this.ApplyXsltField.Equals(value) != true)) {
                    this.ApplyXsltField = value;
                    this.RaisePropertyChanged("ApplyXslt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComponentId {
            get {
                return this.ComponentIdField;
            }
            set {
                if ((this.ComponentIdField.Equals(value) != true)) {
                    this.ComponentIdField = value;
                    this.RaisePropertyChanged("ComponentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueFaultCodeId {
            get {
                return this.UniqueFaultCodeIdField;
            }
            set {
                if ((this.UniqueFaultCodeIdField.Equals(value) != true)) {
                    this.UniqueFaultCodeIdField = value;
                    this.RaisePropertyChanged("UniqueFaultCodeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetWiringParentsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetWiringParentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UniqueVehicleId {
            get {
                return this.UniqueVehicleIdField;
            }
            set {
                if ((this.UniqueVehicleIdField.Equals(value) != true)) {
                    this.UniqueVehicleIdField = value;
                    this.RaisePropertyChanged("UniqueVehicleId");
                }
            }
        }
    }
}
