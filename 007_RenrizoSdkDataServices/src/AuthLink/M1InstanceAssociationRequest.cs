/*
 * Builds the request that links an instance to an association code and owner admin synch ids. The
 * constructor fills all four properties, which serialize to snake_case keys.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1InstanceAssociationRequest
    {
        /// <summary>
        /// This is the only constructor, so Newtonsoft.Json calls it when deserializing and matches
        /// its parameters to properties by name.
        /// </summary>
        public M1InstanceAssociationRequest(string instanceNumber, string associationCode, string ownerAdminSynchId, string ownerAdminSynchTypeId)
        {
            InstanceNumber = instanceNumber;
            AssociationCode = associationCode;
            OwnerAdminSynchId = ownerAdminSynchId;
            OwnerAdminSynchTypeId = ownerAdminSynchTypeId;
        }

        [JsonProperty("instance_number")]
        public string InstanceNumber { get; set; }

        [JsonProperty("association_code")]
        public string AssociationCode { get; set; }

        [JsonProperty("owner_admin_synch_id")]
        public string OwnerAdminSynchId { get; set; }

        [JsonProperty("owner_admin_synch_type_id")]
        public string OwnerAdminSynchTypeId { get; set; }
    }
}
