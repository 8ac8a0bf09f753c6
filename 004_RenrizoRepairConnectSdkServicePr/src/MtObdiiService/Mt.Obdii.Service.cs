namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService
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
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://renrizo.com/renrizoservice", ConfigurationName="MtObdiiService.IMtObdiiService")]
    public interface IMtObdiiService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetSystemIdCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetSystemIdCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesResponse GetSystemIdCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetSystemIdCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetTroubleCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetTroubleCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesResponse GetTroubleCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetTroubleCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetFaultCodeDetails", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetFaultCodeDetailsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFaultCodeDetailsResponse GetFaultCodeDetails(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFaultCodeDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetObdiiFromUniqueFaultCo" +
            "deId", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetObdiiFromUniqueFaultCodeIdRe" +
            "sponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdResponse GetObdiiFromUniqueFaultCodeId(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetObdiiFromUniqueFaultCodeIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetComponents", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetComponentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetComponents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetComponentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetDescription", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetDescriptionResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetConnector", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetConnectorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetConnector(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetLocator", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetLocatorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetLocator(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetRemoveInstall", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetRemoveInstallResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetRemoveInstall(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetSpecification", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetSpecificationResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetSpecification(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetWiringParents", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetWiringParentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetWiringParents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringParentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetWiringComponent", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetWiringComponentRespons" +
            "e")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetWiringComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetWiringComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetTestingStepsForFault" +
            "Code", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetTestingStepsForFaultCodeRe" +
            "sponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetTestingStepsForFaultCode(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtObdiiService/GetTestingStepsForCompo" +
            "nent", ReplyAction="http://renrizo.com/renrizoservice/IMtObdiiService/GetTestingStepsForComponentR" +
            "esponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetResponse GetTestingStepsForComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService.GetFacetComponentRequest request);
    }
}
