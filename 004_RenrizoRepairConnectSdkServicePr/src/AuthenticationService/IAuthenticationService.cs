using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://renrizo.com/renrizoservice", ConfigurationName = "AuthenticationService.IAuthenticationService")]
    public interface IAuthenticationService
    {
        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/CreateSession", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/CreateSessionResponse")]
        CreateSessionResponse CreateSession([MessageParameter(Name = "createSession")]CreateSessionRequest createSession1);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/CreateSessionV2", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/CreateSessionV2Response")]
        CreateSessionResponse CreateSessionV2(CreateSessionRequestV2 createSession);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/UpdateUserNamePassword", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/UpdateUserNamePasswordResponse")]
        UpdateUserNamePasswordResponse UpdateUserNamePassword(UpdateUserNamePasswordRequest updateUserNamePasswordRequest);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/CloseSession", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/CloseSessionResponse")]
        CloseSessionResponse CloseSession(CloseSessionRequest closeSessionRequest);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/ActiveSessions", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/ActiveSessionsResponse")]
        ActiveSessionsResponse ActiveSessions(ActiveSessionsRequest activeSessionsRequest);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/ActiveModules", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/ActiveModulesResponse")]
        ActiveModulesResponse ActiveModules(ActiveModulesRequest activeModulesRequest);

        [OperationContract(Action = "http://renrizo.com/renrizoservice/IAuthenticationService/ReleaseActiveSession", ReplyAction = "http://renrizo.com/renrizoservice/IAuthenticationService/ReleaseActiveSessionResponse")]
        ReleaseActiveSessionResponse ReleaseActiveSession(ReleaseActiveSessionRequest releaseActiveSessionRequest);

    }
}
