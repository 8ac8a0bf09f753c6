using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents data in the request to register an instance.
    /// </summary>
    public class M1InstanceRegistrationRequestData
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private string _systemId;

        private string _instanceName;

        private string _instanceType;

        private string _relationAccountNumber;

        private string _relationType;

        /// <summary>
        /// Gets the system identifier of the device will own the instance being created.
        /// </summary>
        [JsonProperty("system_id")]
        public string SystemId
        {
            // Identifies the device that will own the new instance.
            get;
            set;
        }

        /// <summary>
        /// Gets the instance name.
        /// </summary>
        [JsonProperty("instance_name")]
        public string InstanceName
        {
            // Serialized as "instance_name".
            get;
            set;
        }

        /// <summary>
        /// Gets the instance type.
        /// </summary>
        [JsonProperty("instance_type")]
        public string InstanceType
        {
            // The type decides whether RelationAccountNumber is needed.
            get;
            set;
        }

        /// <summary>
        /// Gets the relation account number to use for typed instances requiring the relation account number to authenticate or associate with.
        /// </summary>
        /// <remarks>
        /// This account number is masked in responses.
        /// </remarks>
        [JsonProperty("relation_account_number")]
        public string RelationAccountNumber
        {
            // Sent unmasked in this request. Only responses mask it, so do not log request
            // instances.
            get;
            set;
        }

        /// <summary>
        /// Gets the relation type.
        /// </summary>
        [JsonProperty("relation_type")]
        public string RelationType
        {
            // Serialized as "relation_type". It describes how the relation account relates to the
            // instance.
            get;
            set;
        }
    }
}
