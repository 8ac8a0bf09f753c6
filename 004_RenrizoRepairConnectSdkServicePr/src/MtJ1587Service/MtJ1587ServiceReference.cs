using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1587Service
{
    [DataContract(Name = "ServiceRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public class ServiceRequest : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public string SessionTicket { get; set; }
        [DataMember] public string VehicleType { get; set; }
    }

    [DataContract(Name = "ServiceResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public class ServiceResponse : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public int StatusCode { get; set; }
        [DataMember] public string StatusMessage { get; set; }
        [DataMember] public RequestValidationStatus ValidationStatus { get; set; }
        [DataMember] public string XmlData { get; set; }
    }

    [DataContract(Name = "GetMidCodesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetMidCodesRequest : ServiceRequest
    {
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetPidCodesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetPidCodesRequest : ServiceRequest
    {
        [DataMember] public int MidCode { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetSidCodesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSidCodesRequest : ServiceRequest
    {
        [DataMember] public int MidCode { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587FmiCodesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FmiCodesRequest : ServiceRequest
    {
        [DataMember] public bool IsPid { get; set; }
        [DataMember] public int MidCode { get; set; }
        [DataMember] public int PidSidCode { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587FaultCodeDetailsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FaultCodeDetailsRequest : ServiceRequest
    {
        [DataMember] public int FmiCode { get; set; }
        [DataMember] public bool IsPid { get; set; }
        [DataMember] public int MidCode { get; set; }
        [DataMember] public int PidSidCode { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587FromUniqueFaultCodeIdRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FromUniqueFaultCodeIdRequest : ServiceRequest
    {
        [DataMember] public int UniqueFaultCodeId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587ComponentsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587ComponentsRequest : ServiceRequest
    {
        [DataMember] public int UniqueFaultCodeId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587FacetDtcRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FacetDtcRequest : ServiceRequest
    {
        [DataMember] public bool ApplyXslt { get; set; }
        [DataMember] public int UniqueFaultCodeId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetJ1587FacetComponentRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FacetComponentRequest : ServiceRequest
    {
        [DataMember] public bool ApplyXslt { get; set; }
        [DataMember] public int ComponentId { get; set; }
        [DataMember] public int UniqueFaultCodeId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetWiringParentsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetWiringParentsRequest : ServiceRequest
    {
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetWiringComponentRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetWiringComponentRequest : ServiceRequest
    {
        [DataMember] public int ComponentId { get; set; }
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetMidCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetMidCodesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetPidCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetPidCodesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetSidCodesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSidCodesResponse : ServiceResponse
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

    [DataContract(Name = "GetJ1587FromUniqueFaultCodeIdResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetJ1587FromUniqueFaultCodeIdResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetFacetResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetFacetResponse : ServiceResponse
    {
    }

    public class MtJ1587ServiceClient : ClientBase<IMtJ1587Service>, IMtJ1587Service
    {
        public MtJ1587ServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public GetMidCodesResponse GetMidCodes(GetMidCodesRequest request) => Channel.GetMidCodes(request);
        public GetPidCodesResponse GetPidCodes(GetPidCodesRequest request) => Channel.GetPidCodes(request);
        public GetSidCodesResponse GetSidCodes(GetSidCodesRequest request) => Channel.GetSidCodes(request);
        public GetFmiCodesResponse GetFmiCodes(GetJ1587FmiCodesRequest request) => Channel.GetFmiCodes(request);
        public GetFaultCodeDetailsResponse GetFaultCodeDetails(GetJ1587FaultCodeDetailsRequest request) => Channel.GetFaultCodeDetails(request);
        public GetJ1587FromUniqueFaultCodeIdResponse GetJ1587FromUniqueFaultCodeId(GetJ1587FromUniqueFaultCodeIdRequest request) => Channel.GetJ1587FromUniqueFaultCodeId(request);
        public GetFacetResponse GetComponents(GetJ1587ComponentsRequest request) => Channel.GetComponents(request);
        public GetFacetResponse GetDescription(GetJ1587FacetDtcRequest request) => Channel.GetDescription(request);
        public GetFacetResponse GetConnector(GetJ1587FacetComponentRequest request) => Channel.GetConnector(request);
        public GetFacetResponse GetLocator(GetJ1587FacetComponentRequest request) => Channel.GetLocator(request);
        public GetFacetResponse GetRemoveInstall(GetJ1587FacetComponentRequest request) => Channel.GetRemoveInstall(request);
        public GetFacetResponse GetSpecification(GetJ1587FacetComponentRequest request) => Channel.GetSpecification(request);
        public GetFacetResponse GetWiringParents(GetWiringParentsRequest request) => Channel.GetWiringParents(request);
        public GetFacetResponse GetWiringComponent(GetWiringComponentRequest request) => Channel.GetWiringComponent(request);
        public GetFacetResponse GetTestingStepsForFaultCode(GetJ1587FacetDtcRequest request) => Channel.GetTestingStepsForFaultCode(request);
        public GetFacetResponse GetTestingStepsForComponent(GetJ1587FacetComponentRequest request) => Channel.GetTestingStepsForComponent(request);
    }
}
