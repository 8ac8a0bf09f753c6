/*
 * Receives the token reply as plain strings, and keeps the expiry timestamp as text without
 * parsing it into a date. GetParsedScopes turns the single space-separated scope string into a new
 * array on each call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Response from the native device token endpoint.
    /// </summary>
    public class M1NativeTokenResponse
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets the refresh token.
        /// </summary>
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// Gets the expiration date and time in UTC.
        /// </summary>
        [JsonProperty("expiration_date_time_utc")]
        public string ExpirationDateTimeUtc { get; set; }

        /// <summary>
        /// Gets the granted scopes.
        /// </summary>
        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Gets the parsed scope values.
        /// </summary>
        public string[] GetParsedScopes()
        {
            // A null, empty or all-whitespace scope returns an empty array, so callers never get
            // null.
            if (string.IsNullOrWhiteSpace(Scope)) return new string[0];

            // Only the space character separates entries, and empty pieces are dropped, so "read
            // write" gives [read, write]. Tabs are not treated as separators.
            return Scope.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
