namespace Dorvodor.Hds.Shell.SoftwareServiceReference {
    using System.CodeDom.Compiler;
    using System;
    using System.ServiceModel;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0"), ServiceContractAttribute(ConfigurationName="SoftwareServiceReference.ISoftware")]
    public interface ISoftware
    {

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/AppKitRelationImport", ReplyAction="http://tempuri.org/ISoftware/AppKitRelationImportResponse")]
        int AppKitRelationImport(SO_AppKitItem model);
        
        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/AppKitRelationImport", ReplyAction="http://tempuri.org/ISoftware/AppKitRelationImportResponse")]
        System.Threading.Tasks.Task<int> AppKitRelationImportAsync(SO_AppKitItem model);
        
        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/AuthenticateUser", ReplyAction="http://tempuri.org/ISoftware/AuthenticateUserResponse")]
        SO_UserDetails AuthenticateUser(string Username, string Password);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/AuthenticateUser", ReplyAction = "http://tempuri.org/ISoftware/AuthenticateUserResponse")]
        System.Threading.Tasks.Task<SO_UserDetails> AuthenticateUserAsync(string Username, string Password);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/CrashProductKey", ReplyAction = "http://tempuri.org/ISoftware/CrashProductKeyResponse")]
        int CrashProductKey(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/CrashProductKey", ReplyAction = "http://tempuri.org/ISoftware/CrashProductKeyResponse")]
        System.Threading.Tasks.Task<int> CrashProductKeyAsync(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/GetProductKeyStatus", ReplyAction = "http://tempuri.org/ISoftware/GetProductKeyStatusResponse")]
        ProductKeyStatus GetProductKeyStatus(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/GetProductKeyStatus", ReplyAction = "http://tempuri.org/ISoftware/GetProductKeyStatusResponse")]
        System.Threading.Tasks.Task<ProductKeyStatus> GetProductKeyStatusAsync(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/HelpMenuGet", ReplyAction = "http://tempuri.org/ISoftware/HelpMenuGetResponse")]
        SO_HelpMenu[] HelpMenuGet(int appId);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/HelpMenuGet", ReplyAction = "http://tempuri.org/ISoftware/HelpMenuGetResponse")]
        System.Threading.Tasks.Task<SO_HelpMenu[]> HelpMenuGetAsync(int appId);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ImportProductKey", ReplyAction = "http://tempuri.org/ISoftware/ImportProductKeyResponse")]
        int ImportProductKey(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ImportProductKey", ReplyAction = "http://tempuri.org/ISoftware/ImportProductKeyResponse")]
        System.Threading.Tasks.Task<int> ImportProductKeyAsync(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ImportProductKeyBlock", ReplyAction = "http://tempuri.org/ISoftware/ImportProductKeyBlockResponse")]
        int ImportProductKeyBlock(ProductKeyService[] model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ImportProductKeyBlock", ReplyAction = "http://tempuri.org/ISoftware/ImportProductKeyBlockResponse")]
        System.Threading.Tasks.Task<int> ImportProductKeyBlockAsync(ProductKeyService[] model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ProductKeyImportRollback", ReplyAction = "http://tempuri.org/ISoftware/ProductKeyImportRollbackResponse")]
        int ProductKeyImportRollback(SO_LotRollback model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ProductKeyImportRollback", ReplyAction = "http://tempuri.org/ISoftware/ProductKeyImportRollbackResponse")]
        System.Threading.Tasks.Task<int> ProductKeyImportRollbackAsync(SO_LotRollback model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ProductKeyRenew", ReplyAction = "http://tempuri.org/ISoftware/ProductKeyRenewResponse")]
        int ProductKeyRenew(SO_ProductKeyRenew model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ProductKeyRenew", ReplyAction = "http://tempuri.org/ISoftware/ProductKeyRenewResponse")]
        System.Threading.Tasks.Task<int> ProductKeyRenewAsync(SO_ProductKeyRenew model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RegisterSoftware", ReplyAction = "http://tempuri.org/ISoftware/RegisterSoftwareResponse")]
        RegisterSoftwareResponse RegisterSoftware(RegisterSoftwareRequest request);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RegisterSoftware", ReplyAction = "http://tempuri.org/ISoftware/RegisterSoftwareResponse")]
        System.Threading.Tasks.Task<RegisterSoftwareResponse> RegisterSoftwareAsync(RegisterSoftwareRequest request);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ReleaseProductKey", ReplyAction = "http://tempuri.org/ISoftware/ReleaseProductKeyResponse")]
        int ReleaseProductKey(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/ReleaseProductKey", ReplyAction = "http://tempuri.org/ISoftware/ReleaseProductKeyResponse")]
        System.Threading.Tasks.Task<int> ReleaseProductKeyAsync(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewProductKey", ReplyAction = "http://tempuri.org/ISoftware/RenewProductKeyResponse")]
        int RenewProductKey(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewProductKey", ReplyAction = "http://tempuri.org/ISoftware/RenewProductKeyResponse")]
        System.Threading.Tasks.Task<int> RenewProductKeyAsync(ProductKeyService model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewProductKeyBlock", ReplyAction = "http://tempuri.org/ISoftware/RenewProductKeyBlockResponse")]
        int RenewProductKeyBlock(ProductKeyService[] model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewProductKeyBlock", ReplyAction = "http://tempuri.org/ISoftware/RenewProductKeyBlockResponse")]
        System.Threading.Tasks.Task<int> RenewProductKeyBlockAsync(ProductKeyService[] model);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/IsValidRegistration", ReplyAction = "http://tempuri.org/ISoftware/IsValidRegistrationResponse")]
        SO_SoftwareDetails IsValidRegistration(string ProductKey, string ToolId, string ActivationCode, string OrgReference);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/IsValidRegistration", ReplyAction = "http://tempuri.org/ISoftware/IsValidRegistrationResponse")]
        System.Threading.Tasks.Task<SO_SoftwareDetails> IsValidRegistrationAsync(string ProductKey, string ToolId, string ActivationCode, string OrgReference);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewActivationCode", ReplyAction = "http://tempuri.org/ISoftware/RenewActivationCodeResponse")]
        RenewActivationCodeResponse RenewActivationCode(RenewActivationCodeRequest request);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/RenewActivationCode", ReplyAction = "http://tempuri.org/ISoftware/RenewActivationCodeResponse")]
        System.Threading.Tasks.Task<RenewActivationCodeResponse> RenewActivationCodeAsync(RenewActivationCodeRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/ReleaseSoftware", ReplyAction="http://tempuri.org/ISoftware/ReleaseSoftwareResponse")]
        int ReleaseSoftware(string ProductKey, string ToolId, string ActivationCode, string OrgReference, string Username);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/ReleaseSoftware", ReplyAction="http://tempuri.org/ISoftware/ReleaseSoftwareResponse")]
        System.Threading.Tasks.Task<int> ReleaseSoftwareAsync(string ProductKey, string ToolId, string ActivationCode, string OrgReference, string Username);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/SoftwareSnitch", ReplyAction="http://tempuri.org/ISoftware/SoftwareSnitchResponse")]
        int SoftwareSnitch(SO_SoftwareSnitch model);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/SoftwareSnitch", ReplyAction="http://tempuri.org/ISoftware/SoftwareSnitchResponse")]
        System.Threading.Tasks.Task<int> SoftwareSnitchAsync(SO_SoftwareSnitch model);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/BridgeSoftware", ReplyAction="http://tempuri.org/ISoftware/BridgeSoftwareResponse")]
        BridgeSoftwareResponse BridgeSoftware(BridgeSoftwareRequest request);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/BridgeSoftware", ReplyAction="http://tempuri.org/ISoftware/BridgeSoftwareResponse")]
        System.Threading.Tasks.Task<BridgeSoftwareResponse> BridgeSoftwareAsync(BridgeSoftwareRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/NotifyInstall", ReplyAction="http://tempuri.org/ISoftware/NotifyInstallResponse")]
        int NotifyInstall(string ProductKey, string ToolId, string ActivationCode, string InstalledVersion);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/NotifyInstall", ReplyAction="http://tempuri.org/ISoftware/NotifyInstallResponse")]
        System.Threading.Tasks.Task<int> NotifyInstallAsync(string ProductKey, string ToolId, string ActivationCode, string InstalledVersion);

        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/GetUpdates", ReplyAction = "http://tempuri.org/ISoftware/GetUpdatesResponse")]
        SO_SoftwareUpdate[] GetUpdates(int AppId, string Version, string ZoneCode);
        [OperationContractAttribute(Action = "http://tempuri.org/ISoftware/GetUpdates", ReplyAction = "http://tempuri.org/ISoftware/GetUpdatesResponse")]
        System.Threading.Tasks.Task<SO_SoftwareUpdate[]> GetUpdatesAsync(int AppId, string Version, string ZoneCode);

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/GetServerTime", ReplyAction="http://tempuri.org/ISoftware/GetServerTimeResponse")]
        System.DateTime GetServerTime();

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/GetServerTime", ReplyAction="http://tempuri.org/ISoftware/GetServerTimeResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync();

        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/IsConnected", ReplyAction="http://tempuri.org/ISoftware/IsConnectedResponse")]
        bool IsConnected();
        
        [OperationContractAttribute(Action="http://tempuri.org/ISoftware/IsConnected", ReplyAction="http://tempuri.org/ISoftware/IsConnectedResponse")]
        System.Threading.Tasks.Task<bool> IsConnectedAsync();
    }
}
