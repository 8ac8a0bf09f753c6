namespace Dorvodor.Hds.Shell.SoftwareServiceReference {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.ServiceModel;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0"), 
     DebuggerStepThroughAttribute(), 
     MessageContractAttribute(WrapperName="BridgeSoftware", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class BridgeSoftwareRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ProductKey;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int AppId;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ToolId;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string ActivationCode;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string OrgReference;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string Username;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string[] OldToolIds;
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0"), 
     DebuggerStepThroughAttribute(), 
     MessageContractAttribute(WrapperName="BridgeSoftwareResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class BridgeSoftwareResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int BridgeSoftwareResult;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string NewActivationCode;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int SerialNumber;
    }
}
