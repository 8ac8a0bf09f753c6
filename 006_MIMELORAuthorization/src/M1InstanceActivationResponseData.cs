using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents data in the response to an M1 Authorization endpoint request to activate an instance.
    /// </summary>
    public class M1InstanceActivationResponseData
    {
        /// <summary>
        /// The JSON members map to the properties below.
        /// </summary>
        private string _activationId;

        private string _activationSecret;

        /// <summary>
        /// Gets the activation identifier.
        /// </summary>
        [JsonProperty("activation_id")]
        public string ActivationId
        {
            // Serialized as "activation_id". It pairs with ActivationSecret.
            get;
            set;
        }

        /// <summary>
        /// Gets the activation secret.
        /// </summary>
        [JsonProperty("activation_secret")]
        public string ActivationSecret
        {
            // A secret value. Avoid logging or persisting it in plain text.
            get;
            set;
        }
    }
}
