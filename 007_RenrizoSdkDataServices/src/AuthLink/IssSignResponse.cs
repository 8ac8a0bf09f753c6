/*
 * Models the signing exchange. IssLinkData is the payload sent to be signed. IssSignResponse wraps
 * the reply, nesting a status code and content that adds the challenge response and session ID to
 * the shared error fields. Every property binds through JsonProperty, so C# names can change
 * freely, but the JSON keys must stay exactly as written. IssResponseContent is the base that the
 * sign and refresh content types extend, and the logout link data uses it directly.
 */
using Newtonsoft.Json;
using System;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssSignResponse
    {
        [JsonProperty("link_data")]
        public IssSignResponseLinkData LinkData { get; set; }
        [JsonProperty("response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    public class IssSignResponseLinkData
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        [JsonProperty("link_response_content")]
        public IssSignResponseContent LinkResponseContent { get; set; }
    }

    public class IssSignResponseContent : IssResponseContent
    {
        [JsonProperty("sgwChallengeResponse")]
        public string ChallengeResponse { get; set; }
        [JsonProperty("sessionID")]
        public string SessionId { get; set; }
    }

    /// <summary>
    /// These keys mix PascalCase (IdToken) with camelCase, and serialization writes them with
    /// exactly this casing.
    /// </summary>
    public class IssLinkData
    {
        [JsonProperty("IdToken")]
        public string IdToken { get; set; }
        [JsonProperty("ecuChallenge")]
        public string EcuChallenge { get; set; }
        [JsonProperty("ecuPKIUUID")]
        public string EcuPkiUuid { get; set; }
        [JsonProperty("ecuSN")]
        public string EcuSerialNumber { get; set; }
        [JsonProperty("oemID")]
        public string OemId { get; set; }
        [JsonProperty("policyType")]
        public string PolicyType { get; set; }
        [JsonProperty("sessionID")]
        public string SessionId { get; set; }
        [JsonProperty("toolMfgUUID")]
        public string ToolMfgUuid { get; set; }
        [JsonProperty("toolModelUUID")]
        public string ToolModelUuid { get; set; }
        [JsonProperty("toolSerial")]
        public string ToolSerialNumber { get; set; }
        [JsonProperty("vin")]
        public string Vin { get; set; }
    }

    /// <summary>
    /// Because this is the base of both derived content types, these three error fields are read
    /// from every sign and refresh reply.
    /// </summary>
    public class IssResponseContent : IIssResponseContent
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("errorDesc")]
        public string ErrorDescription { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
