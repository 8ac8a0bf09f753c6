using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Repesents data in the request sent to an M1 Authorization endpoint to activate an instance.
    /// </summary>
    public class M1InstanceActivationRequestData
    {
        /// <summary>
        /// The JSON member maps to the property, not to this field.
        /// </summary>
        private string _instanceNumber;

        /// <summary>
        /// Gets the instance number to activate.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber
        {
            // Serialized as "instance_number", the value returned from registration.
            get;
            set;
        }
    }
}
