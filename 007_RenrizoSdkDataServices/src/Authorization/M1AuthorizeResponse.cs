using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Response from the device authorize endpoint.
    /// </summary>
    public class M1AuthorizeResponse
    {
        /// <summary>
        /// Gets the redirectUri.
        /// </summary>
        [JsonProperty("RedirectUri")]
        public string RedirectUri { get; set; }

        /// <summary>
        /// Gets the authorization code.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
    }
}
