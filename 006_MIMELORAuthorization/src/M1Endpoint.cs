using Newtonsoft.Json;
using System;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents a M1 endpoint
    /// </summary>
    public class M1Endpoint
    {
        /// <summary>
        /// The serialized name and URI come from the auto-properties below, not from this field.
        /// </summary>
        private String _name;

        private Uri _uri;

        /// <summary>
        /// The name of the endpoint.
        /// </summary>
        /// <remarks>
        /// Endpoint names starting with an 'urn' namespace represent 'built-in' endpoints
        /// which are defined by the M1 Authorization specification.
        /// </remarks>
        [JsonProperty("name")]
        public String Name 
        { 
            // Serialized as "name". The "urn" prefix rule in the remarks is not checked here, so
            // any string is accepted.
            get; 
            set; 
        }

        /// <summary>
        /// The URI of the endpoint.
        /// </summary>
        [JsonProperty("uri")]
        public Uri Uri 
        { 
            // Serialized as "uri". Newtonsoft.Json builds a Uri from the JSON string, so a
            // malformed value fails deserialization.
            get; 
            set; 
        }
    }
}
