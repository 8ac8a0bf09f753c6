/*
 * Holds the JSON token reply by mapping snake_case keys such as access_token onto properties, and
 * splits the space-separated scope string into an array when asked.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renrizo.Sdk.DataServices.Authorization
{
    public class M1TokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        [JsonProperty("expires_in")]
        public string ExpiresIn { get; set; }
        [JsonProperty("scope")]
        public string Scope { get; set; }
        [JsonProperty("response_message")]
        public string ResponseMessage { get; set; }
        /// <summary>
        /// Returns an array of parsed scopes from the scope
        /// </summary>
        public string[] GetParsedScopes()
        {
            // A null, empty or whitespace-only scope returns an empty array rather than null, so
            // callers can loop over the result without a check.
            if (string.IsNullOrWhiteSpace(Scope))
                return new string[0];

            // RemoveEmptyEntries drops runs of spaces, so "read  write " gives ["read", "write"].
            return Scope.Split(new char[] { ' ' },
                System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
