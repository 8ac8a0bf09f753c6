namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetDtcRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetFacetDtcRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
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
    public partial class GetFacetComponentRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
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
    public partial class GetWiringParentsRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetWiringComponentRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetWiringComponentRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
        [System.Runtime.Serialization.OptionalField()]
        private int ComponentIdField;
        
        [System.Runtime.Serialization.OptionalField()]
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSystemIdCodesRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetSystemIdCodesRequest : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceRequest {
        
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFaultCodeDetailsResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesResponse))]
    public partial class ServiceResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int StatusCodeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string StatusMessageField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.RequestValidationStatus ValidationStatusField;
        
        [System.Runtime.Serialization.OptionalField()]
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
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.RequestValidationStatus ValidationStatus {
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetTroubleCodesResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetTroubleCodesResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFaultCodeDetailsResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetFaultCodeDetailsResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetObdiiFromUniqueFaultCodeIdResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetObdiiFromUniqueFaultCodeIdResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetFacetResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetFacetResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSystemIdCodesResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public partial class GetSystemIdCodesResponse : Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.ServiceResponse {
    }
}

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService {
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MtObdiiServiceClient : System.ServiceModel.ClientBase<Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.IMtObdiiService>, Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.IMtObdiiService {
        
        public MtObdiiServiceClient() {
        }
        
        public MtObdiiServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MtObdiiServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MtObdiiServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MtObdiiServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesResponse GetSystemIdCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesRequest request) {
            return base.Channel.GetSystemIdCodes(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesResponse GetTroubleCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesRequest request) {
            return base.Channel.GetTroubleCodes(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFaultCodeDetailsResponse GetFaultCodeDetails(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFaultCodeDetailsRequest request) {
            return base.Channel.GetFaultCodeDetails(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdResponse GetObdiiFromUniqueFaultCodeId(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdRequest request) {
            return base.Channel.GetObdiiFromUniqueFaultCodeId(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetComponents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetComponentsRequest request) {
            return base.Channel.GetComponents(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetDtcRequest request) {
            return base.Channel.GetDescription(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetConnector(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request) {
            return base.Channel.GetConnector(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetLocator(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request) {
            return base.Channel.GetLocator(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetRemoveInstall(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request) {
            return base.Channel.GetRemoveInstall(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetSpecification(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request) {
            return base.Channel.GetSpecification(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetWiringParents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringParentsRequest request) {
            return base.Channel.GetWiringParents(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetWiringComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringComponentRequest request) {
            return base.Channel.GetWiringComponent(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetTestingStepsForFaultCode(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetDtcRequest request) {
            return base.Channel.GetTestingStepsForFaultCode(request);
        }
        
        public Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetTestingStepsForComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request) {
            return base.Channel.GetTestingStepsForComponent(request);
        }
    }
}
