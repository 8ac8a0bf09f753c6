using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an M1 Authorization validation response to a request to validate an access token.
    /// </summary>
    public class M1ValidateTokenResponseData
    {
        /// <summary>
        /// The JSON member maps to the property below.
        /// </summary>
        private string _tokenStatus;

        /// <summary>
        /// Gets the token status.
        /// </summary>
        [JsonProperty("token_status")]
        public string TokenStatus
        {
            // A free-form string. Callers compare it against the status values the service
            // returns.
            get;
            set;
        }
    }
}
