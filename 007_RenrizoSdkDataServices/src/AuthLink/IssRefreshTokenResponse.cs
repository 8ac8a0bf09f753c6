/*
 * Models a token refresh reply, in which an outer object holds a response timestamp and link data,
 * and the link data holds a status code beside content that adds an ID token and expiry to the
 * shared error fields.
 */
using Newtonsoft.Json;
using System;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssRefreshTokenResponse
    {
        [JsonProperty("link_data")]
        public IssRefreshTokenResponseLinkData LinkData { get; set; }
        [JsonProperty("response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    public class IssRefreshTokenResponseLinkData
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        [JsonProperty("link_response_content")]
        public IssRefreshTokenResponseContent LinkResponseContent { get; set; }
    }

    public class IssRefreshTokenResponseContent : IssResponseContent
    {
        [JsonProperty("IdToken")]
        public string IdToken { get; set; }
        /// <summary>
        /// The value is kept as a string, so callers must parse it themselves.
        /// </summary>
        [JsonProperty("ExpiresIn")]
        public string ExpiresIn { get; set; }
    }
}
