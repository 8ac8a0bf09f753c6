using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1587Service
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://renrizo.com/renrizoservice", ConfigurationName = "MtJ1587Service.IMtJ1587Service")]
    public interface IMtJ1587Service
    {
        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetMidCodes", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetMidCodesResponse")]
        GetMidCodesResponse GetMidCodes(GetMidCodesRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetPidCodes", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetPidCodesResponse")]
        GetPidCodesResponse GetPidCodes(GetPidCodesRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetSidCodes", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetSidCodesResponse")]
        GetSidCodesResponse GetSidCodes(GetSidCodesRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetFmiCodes", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetFmiCodesResponse")]
        GetFmiCodesResponse GetFmiCodes(GetJ1587FmiCodesRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetFaultCodeDetails", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetFaultCodeDetailsResponse")]
        GetFaultCodeDetailsResponse GetFaultCodeDetails(GetJ1587FaultCodeDetailsRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetJ1587FromUniqueFaultCodeId", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetJ1587FromUniqueFaultCodeIdResponse")]
        GetJ1587FromUniqueFaultCodeIdResponse GetJ1587FromUniqueFaultCodeId(GetJ1587FromUniqueFaultCodeIdRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetComponents", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetComponentsResponse")]
        GetFacetResponse GetComponents(GetJ1587ComponentsRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetDescription", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetDescriptionResponse")]
        GetFacetResponse GetDescription(GetJ1587FacetDtcRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetConnector", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetConnectorResponse")]
        GetFacetResponse GetConnector(GetJ1587FacetComponentRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetLocator", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetLocatorResponse")]
        GetFacetResponse GetLocator(GetJ1587FacetComponentRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetRemoveInstall", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetRemoveInstallResponse")]
        GetFacetResponse GetRemoveInstall(GetJ1587FacetComponentRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetSpecification", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetSpecificationResponse")]
        GetFacetResponse GetSpecification(GetJ1587FacetComponentRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetWiringParents", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetWiringParentsResponse")]
        GetFacetResponse GetWiringParents(GetWiringParentsRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetWiringComponent", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetWiringComponentResponse")]
        GetFacetResponse GetWiringComponent(GetWiringComponentRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetTestingStepsForFaultCode", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetTestingStepsForFaultCodeResponse")]
        GetFacetResponse GetTestingStepsForFaultCode(GetJ1587FacetDtcRequest request);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetTestingStepsForComponent", ReplyAction = "http://renrizo.com/renrizoservice/IMtJ1587Service/GetTestingStepsForComponentResponse")]
        GetFacetResponse GetTestingStepsForComponent(GetJ1587FacetComponentRequest request);

    }
}
