using Newtonsoft.Json;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class representing activation reqponse data
    /// </summary>
    public class M1ActivationResponseData
    {
        /// <summary>
        /// Activation id
        /// </summary>
        [JsonProperty(PropertyName = "activation_id")]
        public string Id { get; set; }

        /// <summary>
        /// Activation secret
        /// </summary>
        [JsonProperty(PropertyName = "activation_secret")]
        public string Secret { get; set; }
    }
}
