namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService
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
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://renrizo.com/renrizoservice", ConfigurationName="MtOemService.IMtOemService")]
    public interface IMtOemService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetOemCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetOemCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesResponse GetOemCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetFaultCodeDetails", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetFaultCodeDetailsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFaultCodeDetailsResponse GetFaultCodeDetails(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFaultCodeDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetOemFromUniqueFaultCodeId" +
            "", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetOemFromUniqueFaultCodeIdResponse" +
            "")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdResponse GetOemFromUniqueFaultCodeId(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetOemFromUniqueFaultCodeIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetComponents", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetComponentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetComponents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetComponentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetDescription", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetDescriptionResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetConnector", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetConnectorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetConnector(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetLocator", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetLocatorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetLocator(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetRemoveInstall", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetRemoveInstallResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetRemoveInstall(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetSpecification", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetSpecificationResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetSpecification(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetWiringParents", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetWiringParentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetWiringParents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringParentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetWiringComponent", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetWiringComponentResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetWiringComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetWiringComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetTestingStepsForFaultCode", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetTestingStepsForFaultCo" +
            "deResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetTestingStepsForFaultCode(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtOemService/GetTestingStepsForCompone" +
            "nt", ReplyAction="http://renrizo.com/renrizoservice/IMtOemService/GetTestingStepsForComponentRespon" +
            "se")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetResponse GetTestingStepsForComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService.GetFacetComponentRequest request);
    }
}
