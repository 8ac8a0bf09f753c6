using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents data in the request sent to an M1 Authorization endpoint to associate an instance with an element.
    /// </summary>
    public class M1InstanceAssociationRequestData
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private string _instanceNumber;

        private string _associationCode;

        private string _ownerAdminSynchId;

        private string _ownerAdminSynchTypeId;

        /// <summary>
        /// Gets or sets the instance number to associate.
        /// </summary>
        [JsonProperty("instance_number")]
        public string InstanceNumber
        {
            // Identifies the instance returned by registration.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the instance association code to use to be associated the owner.
        /// </summary>
        [JsonProperty("association_code")]
        public string AssociationCode
        {
            // Serialized as "association_code". It is obtained from the association-code response.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ownnerAdminSynch identifier to be used to be associated the owner.
        /// </summary>
        [JsonProperty("owner_admin_synch_id")]
        public string OwnerAdminSynchId
        {
            // Serialized as "owner_admin_synch_id". It is interpreted together with
            // OwnerAdminSynchTypeId.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ownerAdminSynch identifier type to be used to be associated the owner.
        /// </summary>
        [JsonProperty("owner_admin_synch_type_id")]
        public string OwnerAdminSynchTypeId
        {
            // Kept as a string even though the owner-info response reports account owners as "1".
            get;
            set;
        }
    }
}
