using Newtonsoft.Json;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    /// <summary>
    /// Vehicle Configuration response object.
    /// </summary>
    public class M1VehicleConfigResponse
    {
        /// <summary>
        /// Gets or sets the vehicle configurations.
        /// </summary>
        /// <value>The vehicle configurations.</value>
        [JsonProperty(PropertyName = "vehicleConfigurations")]
        public VehicleConfigurations VehicleConfigurations { get; set; }
    }
}
