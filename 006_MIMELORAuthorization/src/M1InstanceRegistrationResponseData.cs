using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents data in the response to a request to register an M1 Authorization instance.
    /// </summary>
    public class M1InstanceRegistrationResponseData
    {
        /// <summary>
        /// The JSON member maps to the property below.
        /// </summary>
        private string _instanceNumber;

        /// <summary>
        /// Gets the instance number identifying the instance being created.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber
        {
            // The number used later to activate, associate and authorize the instance.
            get;
            set;
        }
    }
}
