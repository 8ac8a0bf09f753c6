namespace Dorvodor.Hds.Shell.SoftwareServiceReference {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/", ConfigurationName="SoftwareServiceReference.SoftwareSoap")]
    public interface SoftwareSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetUpgrade", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SoftwareUpgrade GetUpgrade(int AppId, int Major);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetUpgrade", ReplyAction="*")]
        System.Threading.Tasks.Task<SoftwareUpgrade> GetUpgradeAsync(int AppId, int Major);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetUpdate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SoftwareUpdate GetUpdate(int AppId, int Major);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetUpdate", ReplyAction="*")]
        System.Threading.Tasks.Task<SoftwareUpdate> GetUpdateAsync(int AppId, int Major);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetHelpMenuItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HelpMenuItem[] GetHelpMenuItems(int AppId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/GetHelpMenuItems", ReplyAction="*")]
        System.Threading.Tasks.Task<HelpMenuItem[]> GetHelpMenuItemsAsync(int AppId);
    }
}
