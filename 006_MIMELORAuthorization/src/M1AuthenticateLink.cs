using Newtonsoft.Json;
using System.Linq;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class representing link authentication request data
    /// </summary>
    public class M1AuthenticateLinkInstanceRequestData
    {
        /// <summary>
        /// Client Ip Address v4
        /// </summary>
        public string IpAddressIpv4 { get; set; }

        /// <summary>
        /// Instance number
        /// </summary>
        public string InstanceNumber { get; set; }


        /// <summary>
        /// Client App ID, GUID - Application access Id to Link platform
        /// </summary>
        public string ApplicationAccessId { get; set; }

        /// <summary>
        /// OEM ID
        /// </summary>
        public string OemId { get; set; }

        /// <summary>
        /// Vehilcle owner sync ID
        /// </summary>
        public string OwnerAdminSynchId { get; set; }

        /// <summary>
        /// Vehicle owner sync type ID
        /// </summary>
        public string OwnerAdminSynchTypeId { get; set; }

        /// <summary>
        /// Vehicle owner PIN
        /// </summary>
        public string OwnerPin { get; set; }

        /// <summary>
        /// VIN Number for the vehicle
        /// </summary>
        public string Vin { get; set; }       
        
        /// <summary>
        /// EIC Session
        /// </summary>
        public string EicSession { get; set; }
    }

    /// <summary>
    /// Class representing link authentication request data
    /// </summary>
    public class M1AuthenticateLinkRequestData
    {
        /// <summary>
        /// Client Serial Number
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Bundle Access ID retrived from the Link Discovery Service.
        /// </summary>
        public string BundleAccessId { get; set; }

        /// <summary>
        /// OEM ID
        /// </summary>
        public string OemId { get; set; }

        /// <summary>
        /// Vehilcle owner sync ID
        /// </summary>
        public string OwnerAdminSynchId { get; set; }

        /// <summary>
        /// Vehicle owner sync type ID
        /// </summary>
        public string OwnerAdminSynchTypeId { get; set; }

        /// <summary>
        /// Vehicle owner PIN
        /// </summary>
        public string OwnerPin { get; set; }

        /// <summary>
        /// VIN Number for the vehicle
        /// </summary>
        public string Vin { get; set; }       
        
        /// <summary>
        /// EIC Session string
        /// </summary>
        public string EicSession { get; set; }
    }

    /// <summary>
    /// Class representing link authentication response data
    /// </summary>
    public class M1AuthenticateLinkResponseData
    {
        /// <summary>
        /// Link ID
        /// </summary>
        [JsonProperty(PropertyName = "link_id")]
        public string LinkId { get; set; }

        /// <summary>
        /// OEM ID
        /// </summary>
        [JsonProperty(PropertyName = "oem_id")]
        public string OemId { get; set; }

        /// <summary>
        /// Secure gateway ID
        /// </summary>
        [JsonProperty(PropertyName = "secure_gateway_id")]
        public string SecureGatewayId { get; set; }
    }
}
