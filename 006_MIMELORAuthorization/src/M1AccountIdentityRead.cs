using Newtonsoft.Json;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class representing link directory account identity read request data
    /// </summary>
    public class M1AccountIdentityReadRequestData
    {
        /// <summary>
        /// Client IP address
        /// </summary>
        [JsonProperty(PropertyName = "ipaddress_ipv4")]
        public string IpAddress { get; set; }

        /// <summary>
        /// ID representing user
        /// </summary>
        [JsonProperty(PropertyName = "user_access_id")]
        public string UserAccessId { get; set; }


        /// <summary>
        /// Secret for the user
        /// </summary>
        [JsonProperty(PropertyName = "user_access_secret")]
        public string UserAccessSecret { get; set; }
    }

    /// <summary>
    /// Class representing link directory account identity read response data
    /// </summary>
    public class M1AccountIdentityReadResponseData
    {
        /// <summary>
        /// Synch type id
        /// </summary>
        [JsonProperty(PropertyName = "admin_synch_type_id")]
        public string AdminSynchTypeId { get; set; }

        /// <summary>
        /// Synch ID
        /// </summary>
        [JsonProperty(PropertyName = "admin_synch_id")]
        public string AdminSynchId { get; set; }

        /// <summary>
        /// Element type
        /// </summary>
        [JsonProperty(PropertyName = "element_type_id")]
        public string ElementTypeId { get; set; }

        /// <summary>
        /// Element type
        /// </summary>
        [JsonProperty(PropertyName = "element_type")]
        public string ElementType { get; set; }
    }
}
