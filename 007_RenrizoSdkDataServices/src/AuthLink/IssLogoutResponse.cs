/*
 * Reads the gateway's logout reply: a UTC timestamp and a link_data block whose shape
 * IssLogoutResponseLinkData sets.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssLogoutResponse
    {
        [JsonProperty("link_data")]
        public IssLogoutResponseLinkData LinkData { get; set; }
        [JsonProperty("response_date_time_utc")]
        public System.DateTime ResponseDateTimeUtc { get; set; }
    }
}
