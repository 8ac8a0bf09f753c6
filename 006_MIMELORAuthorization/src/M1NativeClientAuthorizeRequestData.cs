using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents the data in a request sent to an M1 Authorization endpoint to authorize using 
    /// a native client.
    /// </summary>
    public class M1NativeClientAuthorizeRequestData
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private string _instanceNumber;

        private string _applicationAccessId;

        /// <summary>
        /// Gets or sets the instance number.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber
        {
            // Identifies the registered instance that is authorizing.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the application access identifier.
        /// </summary>
        [JsonProperty("application_access_id")]
        public string ApplicationAccessId
        {
            // Serialized as "application_access_id". The same value must be sent again in the
            // token request.
            get;
            set;
        }
    }
}
