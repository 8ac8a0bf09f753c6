/*
 * Carries the status code and content of a logout reply's link data, read from snake_case JSON
 * keys through Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssLogoutResponseLinkData
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        [JsonProperty("link_response_content")]
        public IssResponseContent LinkResponseContent { get; set; }
    }
}
