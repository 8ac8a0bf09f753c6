using System;
using Newtonsoft.Json;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    /// <summary>
    /// Vehicle qualifiers response object.
    /// </summary>
    public class M1VehicleQualifiersResponse
    {
        /// <summary>
        /// Gets or sets the m1 vehicle id.
        /// </summary>
        /// <value>The m1 vehicle id.</value>
        [JsonProperty(PropertyName = "m1VehicleId")]
        public String M1VehicleId { get; set; }

        /// <summary>
        /// Gets or sets the vehicle qualifiers.
        /// </summary>
        /// <value>The vehicle qualifiers.</value>
        [JsonProperty(PropertyName = "vehicleQualifiers")]
        public VehicleQualifiers VehicleQualifiers { get; set; }

        /// <summary>
        /// Gets or sets the qualifier.
        /// </summary>
        /// <value>The qualifier.</value>
        [JsonProperty(PropertyName = "qualifier")]
        public String Qualifier { get; set; }

        /// <summary>
        /// Gets or sets the vehicle qualifier options.
        /// </summary>
        /// <value>The vehicle qualifier options.</value>
        [JsonProperty(PropertyName = "options")]
        public VehicleQualifierOptions VehicleQualifierOptions { get; set; }
    }
}
