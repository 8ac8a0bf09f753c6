using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Response from the native device register endpoint.
    /// </summary>
    public class M1NativeRegisterResponse
    {
        /// <summary>
        /// Gets the instance number.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber { get; set; }
    }
}
