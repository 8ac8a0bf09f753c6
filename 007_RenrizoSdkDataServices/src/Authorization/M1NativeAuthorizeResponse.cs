using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Response from the native device authorize endpoint.
    /// </summary>
    public class M1NativeAuthorizeResponse
    {
        /// <summary>
        /// Gets the authorization code.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
