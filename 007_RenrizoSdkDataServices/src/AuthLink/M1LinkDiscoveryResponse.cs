/*
 * Carries an array of discovered M1LinkEndpoint entries and the reply's response_date_time_utc
 * timestamp.
 */
using Newtonsoft.Json;
using System;
using MIMELOR.Authorization;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1LinkDiscoveryResponse
    {
        [JsonProperty("endpoints")]
        public M1LinkEndpoint[] Endpoints { get; set; }
        [JsonProperty("response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }
}
