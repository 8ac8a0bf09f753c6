/*
 * Reads the gateway's initiate reply, using the same envelope as the authenticate reply: a UTC
 * timestamp and link data with a status code and typed content.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssInitiateResponse
    {
        [JsonProperty("link_data")]
        public IssInitiateResponseLinkData LinkData { get; set; }
        [JsonProperty("response_date_time_utc")]
        public System.DateTime ResponseDateTimeUtc { get; set; }
    }

    public class IssInitiateResponseLinkData
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        [JsonProperty("link_response_content")]
        public IssInitiateResponseContent LinkResponseContent { get; set; }
    }

    public class IssInitiateResponseContent : IssResponseContent
    {
        /// <summary>
        /// These content keys are camelCase (oemBuffer, sessionId), unlike the PascalCase
        /// authenticate content. When reading, Json.NET falls back to case-insensitive name
        /// matching, but the attributes fix the names it writes out.
        /// </summary>
        [JsonProperty("oemBuffer")]
        public string OemBuffer { get; set; }
        [JsonProperty("sessionId")]
        public string SessionId { get; set; }
    }
}
