/*
 * Request body for the gateway, with each identifier mapped to a snake_case key; LinkData is a
 * plain string, so any structured payload must be serialized before it is assigned.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssLinkRequest
    {
        [JsonProperty("link_data")]
        public string LinkData { get; set; }

        [JsonProperty("oem_id")]
        public string OemId { get; set; }

        [JsonProperty("secure_gateway_id")]
        public string SecureGatewayId { get; set; }

        /// <summary>
        /// The property name differs from its key here: DeviceSerialNumber is written as
        /// serial_number.
        /// </summary>
        [JsonProperty("serial_number")]
        public string DeviceSerialNumber { get; set; }

        [JsonProperty("bundle_access_id")]
        public string BundleAccessId { get; set; }

        [JsonProperty("vin")]
        public string Vin { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("eic_session_id")]
        public string EicSessionId { get; set; }
    }
}
