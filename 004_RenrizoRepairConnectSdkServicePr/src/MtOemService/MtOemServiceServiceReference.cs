namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFaultCodeDetailsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetComponentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetDtcRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringParentsRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringComponentRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesRequest))]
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetOemFaultCodeDetailsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetOemFaultCodeDetailsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OemCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueVehicleIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OemCode {
            get {
                return this.OemCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.OemCodeField, value) != true)) {
                    this.OemCodeField = value;
                    this.RaisePropertyChanged("OemCode");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetOemFromUniqueFaultCodeIdRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetOemFromUniqueFaultCodeIdRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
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
    public class GetComponentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetDtcRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFacetDtcRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ApplyXsltField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetComponentRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFacetComponentRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ApplyXsltField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ComponentIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueFaultCodeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetWiringParentsRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetWiringParentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetWiringComponentRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetWiringComponentRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ComponentIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UniqueVehicleIdField;
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetOemCodesRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetOemCodesRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFaultCodeDetailsResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesResponse))]
    public class ServiceResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.RequestValidationStatus ValidationStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string XmlDataField;
        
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
        public int StatusCode {
            get {
                return this.StatusCodeField;
            }
            set {
                if ((this.StatusCodeField.Equals(value) != true)) {
                    this.StatusCodeField = value;
                    this.RaisePropertyChanged("StatusCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StatusMessage {
            get {
                return this.StatusMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusMessageField, value) != true)) {
                    this.StatusMessageField = value;
                    this.RaisePropertyChanged("StatusMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.RequestValidationStatus ValidationStatus {
            get {
                return this.ValidationStatusField;
            }
            set {
                if ((this.ValidationStatusField.Equals(value) != true)) {
                    this.ValidationStatusField = value;
                    this.RaisePropertyChanged("ValidationStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string XmlData {
            get {
                return this.XmlDataField;
            }
            set {
                if ((object.ReferenceEquals(this.XmlDataField, value) != true)) {
                    this.XmlDataField = value;
                    this.RaisePropertyChanged("XmlData");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFaultCodeDetailsResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFaultCodeDetailsResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceResponse {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetOemFromUniqueFaultCodeIdResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetOemFromUniqueFaultCodeIdResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceResponse {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFacetResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceResponse {
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetOemCodesResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetOemCodesResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.ServiceResponse {
    }
}
namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService {
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MtOemServiceClient : System.ServiceModel.ClientBase<IMtOemService>, IMtOemService {
        
        public MtOemServiceClient() {
        }
        
        public MtOemServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MtOemServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MtOemServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MtOemServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesResponse GetOemCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesRequest request) {
            return base.Channel.GetOemCodes(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFaultCodeDetailsResponse GetFaultCodeDetails(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFaultCodeDetailsRequest request) {
            return base.Channel.GetFaultCodeDetails(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdResponse GetOemFromUniqueFaultCodeId(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdRequest request) {
            return base.Channel.GetOemFromUniqueFaultCodeId(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetComponents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetComponentsRequest request) {
            return base.Channel.GetComponents(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetDtcRequest request) {
            return base.Channel.GetDescription(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetConnector(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request) {
            return base.Channel.GetConnector(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetLocator(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request) {
            return base.Channel.GetLocator(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetRemoveInstall(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request) {
            return base.Channel.GetRemoveInstall(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetSpecification(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request) {
            return base.Channel.GetSpecification(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetWiringParents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringParentsRequest request) {
            return base.Channel.GetWiringParents(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetWiringComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringComponentRequest request) {
            return base.Channel.GetWiringComponent(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetTestingStepsForFaultCode(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetDtcRequest request) {
            return base.Channel.GetTestingStepsForFaultCode(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetTestingStepsForComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request) {
            return base.Channel.GetTestingStepsForComponent(request);
        }
    }
}
