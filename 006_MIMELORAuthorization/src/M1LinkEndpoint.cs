using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an M1 Authorization link endpoint
    /// </summary>
    public class M1LinkEndpoint
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private String _name;

        private Uri _uri;

        private List<DynamicRequestDetail> _dynamicRequestDetails;

        private List<DynamicResponseDetail> _dynamicResponseDetails;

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
            // Names starting with "urn" denote built-in endpoints. Other names are
            // service-specific.
            get; 
            set; 
        }

        /// <summary>
        /// The URI of the endpoint.
        /// </summary>
        [JsonProperty("uri")]
        public Uri Uri
        { 
            // May contain placeholder path parts that are filled using DynamicRequestDetail before
            // the request is sent.
            get; 
            set; 
        }

        /// <summary>
        /// Get or sets the list of dynamic request details.
        /// </summary>
        /// <remarks>
        /// This list is optional. A null or empty list indicates no dynamic request
        /// parameters and is equivalent to an empty list.
        /// </remarks>
        [JsonProperty("dynamic_request_details")]
        public List<DynamicRequestDetail> DynamicRequestDetail
        {
            // The property name is singular, but it holds a list. Callers must treat null the same
            // as empty, since both mean no dynamic parameters.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of dynamic response details.
        /// </summary>
        /// <remarks>
        /// This list is optional. A null or empty list indicates no dynamic response
        /// parameters and is equivalent to an empty list.
        /// </remarks>
        [JsonProperty("dynamic_response_details")]
        public List<DynamicResponseDetail> DynamicResponseDetail
        { 
            // As with the request list, null and empty are equivalent, so always check for null
            // before use.
            get;
            set;
        }
    }

    /// <summary>
    /// Represents a dynamic request detail used to identify dynamic request parameters,
    /// which are used when the URI is one more more anonymous variables, which for the Core API
    /// is "<account-number>" when the discovery is account-based.
    /// </summary>
    public class DynamicRequestDetail
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private String _parameterType;

        private String _parameterName;

        /// <summary>
        /// Gets or sets the parameter type, which is fetched from the signed in
        /// user's general information. Standard values for the type include,
        /// 'account-number', 'mfa-user-name', 'a-user-name', 'tin', and 'keeper-id'.
        /// </summary>
        [JsonProperty("parameter_type")]
        public String ParameterType
        { 
            // Names which field of the signed-in user's general information supplies the value.
            // For example, "account-number" supplies the account number.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the parameter name used as a prefix for the anonymous path part.
        /// for example, if the parameter type is account-number, the parameter name
        /// 'account' will be used to construct a dynamic URI with
        /// 'account-number=<the user's account number>'
        /// </summary>
        [JsonProperty("parameter_name")]
        public String ParameterName
        { 
            // The prefix placed before the value. For example, with name "account" and the account
            // number as the value, the path part is built as "account-number=" followed by that
            // number.
            get; 
            set; 
        }
    }

    /// <summary>
    /// Represents the values associated with a dynamic response from the Authorization endpoint.
    /// </summary>
    public class DynamicResponseDetail
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private String _parameterType;

        private String _parameterName;

        /// <summary>
        /// Gets or sets the parameter type indicating the returned value
        /// is of course, an account number. 'account-number' is currently
        /// the only parameter type supported.
        /// </summary>
        [JsonProperty("parameter_type")]
        public String ParameterType
        { 
            // Only "account-number" is supported, but that is not enforced here.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the parameter name used as a prefix for the anonymous path
        /// returned by the authorization endpoint. For example, if the parameter
        /// type is account-number and the parameter name is 'account', then the
        /// response path should be something like '/authorization/MFA/account-number=<some-account-number>'
        /// </summary>
        [JsonProperty("parameter_name")]
        public String ParameterName
        { 
            // Tells the client which prefix to look for when reading the value back out of the
            // returned path.
            get; 
            set; 
        }
    }
}
