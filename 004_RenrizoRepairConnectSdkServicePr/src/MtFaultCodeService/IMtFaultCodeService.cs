using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtFaultCodeService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://renrizo.com/renrizoservice", ConfigurationName = "MtFaultCodeService.IMtFaultCodeService")]
    public interface IMtFaultCodeService
    {
        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtFaultCodeService/GetSupportedFaultCodeTypes", ReplyAction = "http://renrizo.com/renrizoservice/IMtFaultCodeService/GetSupportedFaultCodeTypesResponse")]
        GetSupportedFaultCodeTypesResponse GetSupportedFaultCodeTypes(GetSupportedFaultCodeTypesRequest request);
    }
}
