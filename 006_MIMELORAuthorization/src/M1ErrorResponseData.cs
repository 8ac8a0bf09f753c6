using Newtonsoft.Json;
using System;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents error information in an M1 Authorization response message.
    /// </summary>
    public class M1ErrorResponseData
    {
        /// <summary>
        /// JSON members map to the attributed auto-properties, not to these fields.
        /// </summary>
        private HttpStatusCode _httpStatusCode;

        private Object _details;

        private String _error;

        private String _message;

        /// <summary>
        /// Gets or sets the HTTP status code.
        /// </summary>
        [JsonProperty("http_status_code")]
        public HttpStatusCode HttpStatusCode 
        { 
            // Serialized as "http_status_code". Newtonsoft.Json reads an enum from a number or a
            // name by default.
            get; 
            set; 
        }

        /// <summary>
        /// Provides additional information regarding the error.
        /// </summary>
        [JsonProperty("details")]
        public Object Details 
        { 
            // Typed as Object, so any JSON shape deserializes here, usually as a JToken that
            // callers must inspect.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets a short, human-readable summary of the problem.
        /// </summary>
        [JsonProperty("error")]
        public String Error 
        { 
            // The short summary, kept apart from Message, which describes this one occurrence.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets a human-readable explanation specific to this occurrence of the problem.
        /// </summary>
        [JsonProperty("message")]
        public String Message 
        { 
            get; 
            set; 
        }
    }
}
