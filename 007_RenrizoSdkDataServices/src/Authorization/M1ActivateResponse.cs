using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Response from the device activate endpoint.
    /// </summary>
    public class M1ActivateResponse
    {
        /// <summary>
        /// Gets the activation_id.
        /// </summary>
        [JsonProperty("activation_id")]
        public string ActivationId { get; set;  }

        /// <summary>
        /// Gets the activation secret.
        /// </summary>
        [JsonProperty("activation_secret")]
        public string ActivationSecret { get; set; }
    }
}
