/*
 * Pairs an authorization code with the application access id as the JSON body that exchanges the
 * code for tokens.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Request for the native device token endpoint.
    /// </summary>
    public class M1NativeTokenRequest
    {
        /// <summary>
        /// Creates a request for the given code and access id.
        /// </summary>
        public M1NativeTokenRequest(string code, string applicationAccessId)
        {
            // Neither argument is validated, so whatever is passed, including null, is what gets
            // serialized.
            Code = code;
            ApplicationAccessId = applicationAccessId;
        }

        /// <summary>
        /// Gets the authorization code.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets the access id.
        /// </summary>
        [JsonProperty("application_access_id")]
        public string ApplicationAccessId { get; set; }
    }
}
