namespace Dorvodor.Hds.Shell.RalvomexCylatoServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTSSApps", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTSSAppsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string OrgId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int SupportLevel;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTSSAppsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTSSAppsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int GetTSSAppsResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TSSAppItem[] TSSApps;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RalvomexCylatoServiceReference.ITSS")]
    public interface ITSS {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/GetTSSApps", ReplyAction="http://tempuri.org/ITSS/GetTSSAppsResponse")]
        GetTSSAppsResponse GetTSSApps(GetTSSAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/GetTSSApps", ReplyAction="http://tempuri.org/ITSS/GetTSSAppsResponse")]
        System.Threading.Tasks.Task<GetTSSAppsResponse> GetTSSAppsAsync(GetTSSAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/SetComputerId", ReplyAction="http://tempuri.org/ITSS/SetComputerIdResponse")]
        int SetComputerId(string ComputerId, string SerialNumber, string SuiteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/SetComputerId", ReplyAction="http://tempuri.org/ITSS/SetComputerIdResponse")]
        System.Threading.Tasks.Task<int> SetComputerIdAsync(string ComputerId, string SerialNumber, string SuiteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/SetInstalledTSSApps", ReplyAction="http://tempuri.org/ITSS/SetInstalledTSSAppsResponse")]
        int SetInstalledTSSApps(string OrgId, string ComputerId, TSSInstalledApp[] TSSApps);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITSS/SetInstalledTSSApps", ReplyAction="http://tempuri.org/ITSS/SetInstalledTSSAppsResponse")]
        System.Threading.Tasks.Task<int> SetInstalledTSSAppsAsync(string OrgId, string ComputerId, TSSInstalledApp[] TSSApps);
    }
}
