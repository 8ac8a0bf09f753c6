/*
 * Reads the portal target reply: a state management tag, a UTC timestamp, and a link data block
 * that pairs a status code with content.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1PortalTargetResponse
    {
        [JsonProperty("state_management_tag")]
        public string StateManagementTag { get; set; }
        [JsonProperty("link_data")]
        public M1PortalTargetResponseLinkDataV1 LinkData { get; set; }
        /// <summary>
        /// If the key is missing, this stays at DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("response_date_time_utc")]
        public System.DateTime ResponseDateTimeUtc { get; set; }
    }

    public class M1PortalTargetResponseLinkDataV1
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        /// <summary>
        /// Because this is typed as object, Json.NET leaves JSON objects as JObject and arrays as
        /// JArray, so callers must convert the content themselves.
        /// </summary>
        [JsonProperty("link_response_content")]
        public object LinkResponseContent { get; set; }
    }
}
