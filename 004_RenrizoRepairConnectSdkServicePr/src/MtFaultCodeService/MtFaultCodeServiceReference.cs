using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtFaultCodeService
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

    [DataContract(Name = "GetSupportedFaultCodeTypesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSupportedFaultCodeTypesRequest : ServiceRequest
    {
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    [DataContract(Name = "GetSupportedFaultCodeTypesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtFaultCode.Common")]
    public class GetSupportedFaultCodeTypesResponse : ServiceResponse
    {
    }

    public class MtFaultCodeServiceClient : ClientBase<IMtFaultCodeService>, IMtFaultCodeService
    {
        public MtFaultCodeServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public GetSupportedFaultCodeTypesResponse GetSupportedFaultCodeTypes(GetSupportedFaultCodeTypesRequest request) => Channel.GetSupportedFaultCodeTypes(request);
    }
}
