using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an M1 Authorization response to a request to create an inheritance token.
    /// </summary>
    public class M1InheritanceTokenResponseData
    {
        /// <summary>
        /// These fields are not the serialization targets. The attributed properties are.
        /// </summary>
        private string _accessToken;

        private string _tokenType;

        private string _scope;

        private string _expirationDateTimeUtc;

        private string _responseMessage;

        /// <summary>
        /// Gets the access token.
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken
        {
            // Carried as a bearer token, per TokenType.
            get;
            set;
        }

        /// <summary>
        /// Gets the token type, which is always "bearer".
        /// </summary>
        [JsonProperty("token_type")]
        public string TokenType
        {
            // The "bearer" value is not enforced, so any string received is kept.
            get;
            set;
        }

        /// <summary>
        /// Gets the relative scope of the inheritance token, which, optionally identifies the electronic services that the token's owner is authorized for relative to the endpoint that it is requested from.
        /// </summary>
        [JsonProperty("scope")]
        public string Scope
        {
            // Optional, so it may be null. It is relative to the endpoint the token was requested
            // from.
            get;
            set;
        }

        /// <summary>
        /// Gets the ISO 8601 conformant date and time (expressed in UTC) that the access token will expire. 
        /// </summary>
        [JsonProperty("expiration_date_time_utc")]
        public string ExpirationDateTimeUtc
        {
            // Kept as a string, not a DateTime, so callers must parse the ISO 8601 text
            // themselves. An absent value stays null.
            get;
            set;
        }

        /// <summary>
        /// Gets an optional response message.
        /// </summary>
        [JsonProperty("response_message")]
        public string ResponseMessage
        {
            // Optional. It may be null even on success.
            get;
            set;
        }
    }
}
