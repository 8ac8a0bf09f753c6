/*
 * Holds the JSON body for registering an instance, with each property written under the snake_case
 * name given by its JsonProperty attribute. The constructor fills only the system id and instance
 * type, so the instance name and both relation fields stay null unless they are set afterwards.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Request for the native device register endpoint.
    /// </summary>
    public class M1NativeRegisterRequest
    {
        /// <summary>
        /// Creates a request for the given system id and instance type.
        /// </summary>
        public M1NativeRegisterRequest(string systemId, string instanceType)
        {
            // Neither argument is checked, so a null or empty value is stored as given and goes
            // into the serialized body.
            SystemId = systemId;
            InstanceType = instanceType;
        }

        /// <summary>
        /// Gets the system id.
        /// </summary>
        [JsonProperty("system_id")]
        public string SystemId { get; set; }

        /// <summary>
        /// Gets the instance name.
        /// </summary>
        [JsonProperty("instance_name")]
        public string InstanceName { get; set; }

        /// <summary>
        /// Gets the instance type.
        /// </summary>
        [JsonProperty("instance_type")]
        public string InstanceType { get; set; }

        /// <summary>
        /// Gets the relation account number.
        /// </summary>
        [JsonProperty("relation_account_number")]
        public string RelationAccountNumber { get; set; }

        /// <summary>
        /// Gets the relation type.
        /// </summary>
        [JsonProperty("relation_type")]
        public string RelationType { get; set; }
    }
}
