/*
 * Carries one association code read from the association_code key.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1InstanceAssociationCodeResponse
    {
        [JsonProperty("association_code")]
        public string AssociationCode { get; set; }
    }
}
