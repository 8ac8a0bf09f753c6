using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents the data in a request sent to an M1 Authorization endpoint to authorize using 
    /// a native client.
    /// </summary>
    public class M1NativeClientTokenRequestData
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private string _code;

        private string _applicationAccessId;

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            // The code from the native-client authorize response.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the application access identifier.
        /// </summary>
        [JsonProperty("application_access_id")]
        public string ApplicationAccessId
        {
            // Should match the identifier used in the authorize request that produced Code.
            get;
            set;
        }
    }
}
