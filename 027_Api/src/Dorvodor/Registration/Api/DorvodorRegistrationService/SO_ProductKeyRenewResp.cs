using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.DorvodorRegistrationService
{
    /// <summary>Answer of ProductKeyRenew; no caller reads its members.</summary>
    [DataContract(Name = "SO_ProductKeyRenewResp", Namespace = "http://schemas.datacontract.org/2004/07/URS.Models")]
    internal sealed class SO_ProductKeyRenewResp
    {
    }
}
