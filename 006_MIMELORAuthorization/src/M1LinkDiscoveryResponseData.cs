using Newtonsoft.Json;
using System;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// The result of link discovery: the available endpoints plus the server's response time.
    /// </summary>
    public class M1LinkDiscoveryResponseData
    {
        /// <summary>
        /// The JSON members map to the properties below.
        /// </summary>
        private M1LinkEndpoint[] _endpoints;

        private DateTime _responseDateTimeUtc;

        /// <summary>
        /// Gets or sets the array of discoverable endpoins.
        /// </summary>
        [JsonProperty("endpoints")]
        public M1LinkEndpoint[] Endpoints 
        { 
            // May be null if the response omits "endpoints", so check before iterating.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the UTC date time of the response.
        /// </summary>
        [JsonProperty("response_date_time_utc")]
        public DateTime ResponseDateTimeUtc 
        { 
            // A non-nullable DateTime, so a missing value deserializes as DateTime.MinValue.
            get; 
            set; 
        }
    }
}
