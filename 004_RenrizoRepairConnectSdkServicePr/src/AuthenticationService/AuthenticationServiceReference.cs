using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService
{
    [DataContract(Name = "ServiceRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public class ServiceRequest : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public string SessionTicket { get; set; }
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

    [DataContract(Name = "CreateSessionRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class CreateSessionRequest : ServiceRequest
    {
        [DataMember] public string Password { get; set; }
        [DataMember] public string UserName { get; set; }
    }

    [DataContract(Name = "CreateSessionRequestV2", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class CreateSessionRequestV2 : CreateSessionRequest
    {
    }

    [DataContract(Name = "CreateSessionResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class CreateSessionResponse : ServiceResponse
    {
        [DataMember] public string SessionTicket { get; set; }
        [DataMember] public CreateSessionResponseStatus Status { get; set; }
    }

    [DataContract(Name = "UpdateUserNamePasswordRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class UpdateUserNamePasswordRequest : CreateSessionRequest
    {
        [DataMember] public string NewPassword { get; set; }
        [DataMember] public string NewUserName { get; set; }
    }

    [DataContract(Name = "UpdateUserNamePasswordResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class UpdateUserNamePasswordResponse : ServiceResponse
    {
        [DataMember] public RepositoryUpdateLoginStatus RepositoryStatus { get; set; }
        [DataMember] public UpdateLoginResponseStatus Status { get; set; }
    }

    [DataContract(Name = "CloseSessionRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class CloseSessionRequest : ServiceRequest
    {
    }

    [DataContract(Name = "CloseSessionResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class CloseSessionResponse : ServiceResponse
    {
    }

    [DataContract(Name = "ActiveSessionsRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ActiveSessionsRequest : CreateSessionRequest
    {
    }

    [DataContract(Name = "ActiveSessionsResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ActiveSessionsResponse : ServiceResponse
    {
        [DataMember] public ActiveSessionResponseStatus Status { get; set; }
    }

    [DataContract(Name = "ActiveModulesRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ActiveModulesRequest : ServiceRequest
    {
    }

    [DataContract(Name = "ActiveModulesResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ActiveModulesResponse : ServiceResponse
    {
    }

    [DataContract(Name = "ReleaseActiveSessionRequest", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ReleaseActiveSessionRequest : CreateSessionRequest
    {
        [DataMember] public string ReleaseSessionTicket { get; set; }
    }

    [DataContract(Name = "ReleaseActiveSessionResponse", Namespace = "http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public class ReleaseActiveSessionResponse : ServiceResponse
    {
    }

    public class AuthenticationServiceClient : ClientBase<IAuthenticationService>, IAuthenticationService
    {
        public AuthenticationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        public CreateSessionResponse CreateSession(CreateSessionRequest createSession1) => Channel.CreateSession(createSession1);
        public CreateSessionResponse CreateSessionV2(CreateSessionRequestV2 createSession) => Channel.CreateSessionV2(createSession);
        public UpdateUserNamePasswordResponse UpdateUserNamePassword(UpdateUserNamePasswordRequest updateUserNamePasswordRequest) => Channel.UpdateUserNamePassword(updateUserNamePasswordRequest);
        public CloseSessionResponse CloseSession(CloseSessionRequest closeSessionRequest) => Channel.CloseSession(closeSessionRequest);
        public ActiveSessionsResponse ActiveSessions(ActiveSessionsRequest activeSessionsRequest) => Channel.ActiveSessions(activeSessionsRequest);
        public ActiveModulesResponse ActiveModules(ActiveModulesRequest activeModulesRequest) => Channel.ActiveModules(activeModulesRequest);
        public ReleaseActiveSessionResponse ReleaseActiveSession(ReleaseActiveSessionRequest releaseActiveSessionRequest) => Channel.ReleaseActiveSession(releaseActiveSessionRequest);
    }
}
