namespace Dorvodor.Hds.Shell.VehicleSummaryServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VehicleSummaryServiceReference.IVehicleSummary")]
    public interface IVehicleSummary {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVehicleSummary/HealthReportUpload", ReplyAction="http://tempuri.org/IVehicleSummary/HealthReportUploadResponse")]
        int HealthReportUpload(SO_HealthReport model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVehicleSummary/HealthReportUpload", ReplyAction="http://tempuri.org/IVehicleSummary/HealthReportUploadResponse")]
        System.Threading.Tasks.Task<int> HealthReportUploadAsync(SO_HealthReport model);
    }
}
