using System.Runtime.Serialization;
using System.ServiceModel;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RepositoryUpdateLoginStatus", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Authentication.Common")]
    public enum RepositoryUpdateLoginStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidOldUsername = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotUniqueNewUserName = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordNotChanged = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordorUsernameTooShort = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidOldPassword = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidResponse = 7,
    }
}
