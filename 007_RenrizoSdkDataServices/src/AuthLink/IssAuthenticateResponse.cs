/*
 * Reads the gateway's authentication reply: a UTC timestamp and link data holding a status code
 * and typed content with an ID token, its expiry and a refresh token, under the same PascalCase
 * keys that IssLogoutLinkData and IssRefreshTokenLinkData write.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssAuthenticateResponse
    {
        [JsonProperty("link_data")]
        public IssAuthenticateResponseLinkData LinkData { get; set; }
        [JsonProperty("response_date_time_utc")]
        public System.DateTime ResponseDateTimeUtc { get; set; }
    }

    public class IssAuthenticateResponseLinkData
    {
        [JsonProperty("link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }
        [JsonProperty("link_response_content")]
        public IssAuthenticateResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Inherits from IssResponseContent, so the base members bind from the same
    /// link_response_content object.
    /// </summary>
    public class IssAuthenticateResponseContent : IssResponseContent
    {
        [JsonProperty("IdToken")]
        public string IdToken { get; set; }
        /// <summary>
        /// ExpiresIn stays a string, as in M1TokenResponse.
        /// </summary>
        [JsonProperty("ExpiresIn")]
        public string ExpiresIn { get; set; }
        [JsonProperty("RefreshToken")]
        public string RefreshToken { get; set; }
    }
}
