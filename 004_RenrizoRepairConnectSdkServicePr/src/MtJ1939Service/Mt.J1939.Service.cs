namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service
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
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://renrizo.com/renrizoservice", ConfigurationName="MtJ1939Service.IMtJ1939Service")]
    public interface IMtJ1939Service
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSaCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSaCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSaCodesResponse GetSaCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSaCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSpnCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSpnCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSpnCodesResponse GetSpnCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetSpnCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetFmiCodes", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetFmiCodesResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFmiCodesResponse GetFmiCodes(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FmiCodesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetFaultCodeDetails", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetFaultCodeDetailsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFaultCodeDetailsResponse GetFaultCodeDetails(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FaultCodeDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetJ1939FromUniqueFaultCode" +
            "Id", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetJ1939FromUniqueFaultCodeIdResp" +
            "onse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FromUniqueFaultCodeIdResponse GetJ1939FromUniqueFaultCodeId(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetJ1939FromUniqueFaultCodeIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetComponents", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetComponentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetComponents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetComponentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetDescription", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetDescriptionResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetConnector", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetConnectorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetConnector(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetLocator", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetLocatorResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetLocator(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetRemoveInstall", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetRemoveInstallResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetRemoveInstall(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSpecification", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetSpecificationResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetSpecification(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetWiringParents", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetWiringParentsResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetWiringParents(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetWiringParentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetWiringComponent", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetWiringComponentResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetWiringComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetWiringComponentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetTestingStepsForFaultCode", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetTestingStepsForFaultC" +
            "odeResponse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetTestingStepsForFaultCode(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetDtcRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renrizo.com/renrizoservice/IMtJ1939Service/GetTestingStepsForCompon" +
            "ent", ReplyAction="http://renrizo.com/renrizoservice/IMtJ1939Service/GetTestingStepsForComponentRespo" +
            "nse")]
        Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetResponse GetTestingStepsForComponent(Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service.GetFacetComponentRequest request);
    }
}
