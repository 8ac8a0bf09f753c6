namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RequestValidationStatus", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public enum RequestValidationStatus : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ValidParameters = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InValidParameters = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidSession = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HasException = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://renrizo.com/renrizoservice", ConfigurationName="MtcService.IMtcService")]
    public interface IMtcService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/GetMakes", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/GetMakesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetMakesResponse GetMakes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetMakesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/GetModels", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/GetModelsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetModelsResponse GetModels(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetModelsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/GetYears", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/GetYearsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetYearsResponse GetYears(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetYearsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/GetEngines", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/GetEnginesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetEnginesResponse GetEngines(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetEnginesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/DecodeVin", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/DecodeVinResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.DecodeVinResponse DecodeVin(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.DecodeVinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtcService/GetUniqueVehicleIdFromMtc", ReplyAction="http://renrizo.com/renrizoservice/IMtcService/GetUniqueVehicleIdFromMtcRes" +
            "ponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetUniqueVehicleIdFromMtcResponse GetUniqueVehicleIdFromMtc(Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService.GetUniqueVehicleIdFromMtcRequest request);
    }
}
