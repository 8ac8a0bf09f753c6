using System.Runtime.Serialization;
using System.ServiceModel;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtImageService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RequestValidationStatus", Namespace="http://schemas.datacontract.org/2004/07/Renrizo.Services.Common")]
    public enum RequestValidationStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ValidParameters = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InValidParameters = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidSession = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HasException = 3,
    }
}
