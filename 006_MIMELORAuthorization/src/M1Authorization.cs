using Newtonsoft.Json;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class representing authentication reqponse data
    /// </summary>
    public class M1AuthorizationResponseData
    {
        /// <summary>
        /// Access point
        /// </summary>
        [JsonProperty(PropertyName = "RedirectUri")]
        public string RedirectUri { get; set; }

        /// <summary>
        /// Authentication code
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// State
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }
    }

    /// <summary>
    /// Class representing Discovery reqponse data
    /// </summary>
    public class M1DiscoveryResponseData
    {
        /// <summary>
        /// MIMELOR endponts
        /// </summary>
        [JsonProperty(PropertyName = "endpoints")]
        public M1Endpoint[] Endpoints { get; set; }
    }
}
