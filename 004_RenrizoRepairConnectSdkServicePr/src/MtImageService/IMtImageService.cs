using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.MtImageService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://renrizo.com/renrizoservice", ConfigurationName = "MtImageService.IMtImageService")]
    public interface IMtImageService
    {
        [OperationContract(Action = "http://renrizo.com/renrizoservice/IMtImageService/GetGraphic", ReplyAction = "http://renrizo.com/renrizoservice/IMtImageService/GetGraphicResponse")]
        GetGraphicResponse GetGraphic(GetGraphicRequest request);
    }
}
