using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService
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

    [DataContract(Name = "GetYearsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetYearsRequest : ServiceRequest
    {
    }

    [DataContract(Name = "GetMakesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetMakesRequest : ServiceRequest
    {
        [DataMember] public int Year { get; set; }
    }

    [DataContract(Name = "GetModelsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetModelsRequest : ServiceRequest
    {
        [DataMember] public int MakeId { get; set; }
        [DataMember] public int Year { get; set; }
    }

    [DataContract(Name = "GetEnginesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetEnginesRequest : ServiceRequest
    {
        [DataMember] public int MakeId { get; set; }
        [DataMember] public int ModelId { get; set; }
        [DataMember] public int Year { get; set; }
    }

    [DataContract(Name = "DecodeVinRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class DecodeVinRequest : ServiceRequest
    {
        [DataMember] public string Vin { get; set; }
    }

    [DataContract(Name = "GetUniqueVehicleIdFromMtcRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetUniqueVehicleIdFromMtcRequest : ServiceRequest
    {
        [DataMember] public int EngineId { get; set; }
        [DataMember] public int MakeId { get; set; }
        [DataMember] public int ModelId { get; set; }
        [DataMember] public int Year { get; set; }
    }

    [DataContract(Name = "GetYearsResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetYearsResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetMakesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetMakesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetModelsResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetModelsResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetEnginesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetEnginesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "DecodeVinResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class DecodeVinResponse : ServiceResponse
    {
    }

    [DataContract(Name = "GetUniqueVehicleIdFromMtcResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Mtc.Common")]
    public class GetUniqueVehicleIdFromMtcResponse : ServiceResponse
    {
        [DataMember] public int UniqueVehicleId { get; set; }
    }

    public class MtcServiceClient : ClientBase<IMtcService>, IMtcService
    {
        public MtcServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public GetMakesResponse GetMakes(GetMakesRequest request) => Channel.GetMakes(request);
        public GetModelsResponse GetModels(GetModelsRequest request) => Channel.GetModels(request);
        public GetYearsResponse GetYears(GetYearsRequest request) => Channel.GetYears(request);
        public GetEnginesResponse GetEngines(GetEnginesRequest request) => Channel.GetEngines(request);
        public DecodeVinResponse DecodeVin(DecodeVinRequest request) => Channel.DecodeVin(request);
        public GetUniqueVehicleIdFromMtcResponse GetUniqueVehicleIdFromMtc(GetUniqueVehicleIdFromMtcRequest request) => Channel.GetUniqueVehicleIdFromMtc(request);
    }
}
