using System.Runtime.Serialization;
using System.ServiceModel;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateSessionResponseStatus", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public enum CreateSessionResponseStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequiresUsernamePasswordLogin = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LoginException = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequiresUsernamePasswordChange = 3,
    }
}
