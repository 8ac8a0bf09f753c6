using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtImageService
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

    [DataContract(Name = "GetGraphicRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtImage.Common")]
    public class GetGraphicRequest : ServiceRequest
    {
        [DataMember] public string GraphicName { get; set; }
        [DataMember] public string GraphicType { get; set; }
    }

    [DataContract(Name = "GetGraphicResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.MtImage.Common")]
    public class GetGraphicResponse : ServiceResponse
    {
    }

    public class MtImageServiceClient : ClientBase<IMtImageService>, IMtImageService
    {
        public MtImageServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public GetGraphicResponse GetGraphic(GetGraphicRequest request) => Channel.GetGraphic(request);
    }
}
