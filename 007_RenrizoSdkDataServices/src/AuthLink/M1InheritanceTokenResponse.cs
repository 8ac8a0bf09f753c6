/*
 * Reads the inherited-token reply; unlike M1TokenResponse, it has no refresh token and gives
 * expiry as a UTC date-time string instead of expires_in.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1InheritanceTokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        [JsonProperty("scope")]
        public string Scope { get; set; }
        [JsonProperty("expiration_date_time_utc")]
        public string ExpirationDateTimeUtc { get; set; }
        [JsonProperty("response_message")]
        public string ResponseMessage { get; set; }
    }
}
