using System.Runtime.Serialization;
using System.ServiceModel;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateLoginResponseStatus", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public enum UpdateLoginResponseStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequiresUsernamePasswordChange = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UpdateException = 2,
    }
}
