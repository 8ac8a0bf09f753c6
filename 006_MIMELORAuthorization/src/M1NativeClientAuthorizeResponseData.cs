using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// The code returned by native-client authorization, exchanged for a token through the token
    /// request.
    /// </summary>
    public class M1NativeClientAuthorizeResponseData
    {
        private string _code;

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            // Copied into the Code of the token request.
            get;
            set;
        }
    }
}
