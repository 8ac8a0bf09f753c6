namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFaultCodeDetailsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetComponentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetDtcRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringParentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesRequest))]
    public class ServiceRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SessionTicketField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetTroubleCodesRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetTroubleCodesRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SystemIdCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemIdCode {
            get {
                return this.SystemIdCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.SystemIdCodeField, value) != true)) {
                    this.SystemIdCodeField = value;
                    this.RaisePropertyChanged("SystemIdCode");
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetObdiiFaultCodeDetailsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetObdiiFaultCodeDetailsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SystemIdCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TroubleCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemIdCode {
            get {
                return this.SystemIdCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.SystemIdCodeField, value) != true)) {
                    this.SystemIdCodeField = value;
                    this.RaisePropertyChanged("SystemIdCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TroubleCode {
            get {
                return this.TroubleCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.TroubleCodeField, value) != true)) {
                    this.TroubleCodeField = value;
                    this.RaisePropertyChanged("TroubleCode");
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetObdiiFromUniqueFaultCodeIdRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetObdiiFromUniqueFaultCodeIdRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetComponentsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetComponentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
}
