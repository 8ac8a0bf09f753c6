using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service
{
    [DataContract(Name = "ServiceResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public class ServiceResponse : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public int StatusCode { get; set; }
        [DataMember] public string StatusMessage { get; set; }
        [DataMember] public RequestValidationStatus ValidationStatus { get; set; }
        [DataMember] public string XmlData { get; set; }
    }

    [DataContract(Name = "GetSaCodesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSaCodesRequest : ServiceRequest
    {
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetWiringComponentRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetWiringComponentRequest : ServiceRequest
    {
        [DataMember] public int ComponentId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetSaCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSaCodesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetSpnCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSpnCodesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetFmiCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFmiCodesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetFaultCodeDetailsResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFaultCodeDetailsResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetJ1939FromUniqueFaultCodeIdResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1939FromUniqueFaultCodeIdResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetFacetResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFacetResponse : ServiceResponse
    {
    }

    public class MtJ1939ServiceClient : ClientBase<IMtJ1939Service>, IMtJ1939Service
    {
        public MtJ1939ServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public GetSaCodesResponse GetSaCodes(GetSaCodesRequest request) => Channel.GetSaCodes(request);
        public GetSpnCodesResponse GetSpnCodes(GetSpnCodesRequest request) => Channel.GetSpnCodes(request);
        public GetFmiCodesResponse GetFmiCodes(GetJ1939FmiCodesRequest request) => Channel.GetFmiCodes(request);
        public GetFaultCodeDetailsResponse GetFaultCodeDetails(GetJ1939FaultCodeDetailsRequest request) => Channel.GetFaultCodeDetails(request);
        public GetJ1939FromUniqueFaultCodeIdResponse GetJ1939FromUniqueFaultCodeId(GetJ1939FromUniqueFaultCodeIdRequest request) => Channel.GetJ1939FromUniqueFaultCodeId(request);
        public GetFacetResponse GetComponents(GetComponentsRequest request) => Channel.GetComponents(request);
        public GetFacetResponse GetDescription(GetFacetDtcRequest request) => Channel.GetDescription(request);
        public GetFacetResponse GetConnector(GetFacetComponentRequest request) => Channel.GetConnector(request);
        public GetFacetResponse GetLocator(GetFacetComponentRequest request) => Channel.GetLocator(request);
        public GetFacetResponse GetRemoveInstall(GetFacetComponentRequest request) => Channel.GetRemoveInstall(request);
        public GetFacetResponse GetSpecification(GetFacetComponentRequest request) => Channel.GetSpecification(request);
        public GetFacetResponse GetWiringParents(GetWiringParentsRequest request) => Channel.GetWiringParents(request);
        public GetFacetResponse GetWiringComponent(GetWiringComponentRequest request) => Channel.GetWiringComponent(request);
        public GetFacetResponse GetTestingStepsForFaultCode(GetFacetDtcRequest request) => Channel.GetTestingStepsForFaultCode(request);
        public GetFacetResponse GetTestingStepsForComponent(GetFacetComponentRequest request) => Channel.GetTestingStepsForComponent(request);
    }
}
