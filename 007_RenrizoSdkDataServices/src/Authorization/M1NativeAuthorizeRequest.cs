/*
 * Carries the instance number and application access id as the JSON body of the native authorize
 * call, serialized under snake_case names.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Request for the native device authorize endpoint.
    /// </summary>
    public class M1NativeAuthorizeRequest
    {
        /// <summary>
        /// Creates a request for the given instance number and access id.
        /// </summary>
        public M1NativeAuthorizeRequest(string instanceNumber, string applicationAccessId)
        {
            // Both values are stored unchecked, so a null goes through to the serialized request.
            InstanceNumber = instanceNumber;
            ApplicationAccessId = applicationAccessId;
        }

        /// <summary>
        /// Gets the instance number.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber { get; set; }

        /// <summary>
        /// Gets the access id.
        /// </summary>
        [JsonProperty("application_access_id")]
        public string ApplicationAccessId { get; set; }
    }
}
