/*
 * Receives the account identity reply by mapping four snake_case JSON fields onto string
 * properties. Any field missing from the reply stays null.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    public class M1AccountIdentityResponse
    {
        [JsonProperty("admin_synch_type_id")]
        public string AdminSynchTypeId { get; set; }

        [JsonProperty("admin_synch_id")]
        public string AdminSynchId { get; set; }

        [JsonProperty("element_type_id")]
        public string ElementTypeId { get; set; }

        [JsonProperty("element_type")]
        public string ElementType { get; set; }
    }
}
