using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class representing Anthenticate reqponse data
    /// </summary>
    public class IssAuthenticateResponseData
    {
        /// <summary>
        /// This is a tag received on successful authentication. This value is needed to be stored for subsequent communication with the GetGateWay.
        /// This token is valid only for specific duration. Once the token is expired, application needs to get the new token.
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public IssAuthenticateResponseLinkData LinkData { get; set; }

        /// <summary>
        /// Response date and time  
        /// </summary>
        [JsonProperty(PropertyName = "response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    /// <summary>
    /// Class representing Anthenticate link data object
    /// </summary>
    public class IssAuthenticateResponseLinkData
    {
        /// <summary>
        /// Response status code
        /// </summary>
        [JsonProperty(PropertyName = "link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }

        /// <summary>
        /// Response content
        /// </summary>
        [JsonProperty(PropertyName = "link_response_content")]
        public IssAuthenticateResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Class representing Anthenticate response content
    /// </summary>
    public class IssAuthenticateResponseContent : IssResponseContent
    {
        /// <summary>
        /// This is a tag received on successful authentication. This value is needed to be stored for subsequent communication with the GetGateWay.
        /// </summary>
        [JsonProperty(PropertyName = "IdToken")]
        public string IdToken { get; set; }

        /// <summary>
        /// This value provides the number of seconds token is valid and cannot be reused after
        /// expiration from first point of authentication
        /// </summary>
        [JsonProperty(PropertyName = "ExpiresIn")]
        public string ExpiresIn { get; set; }

        /// <summary>
        /// Refresh token for this session . This is used in the case of the application wants to communicate with the bundle for more than 2 hours.
        /// </summary>
        [JsonProperty(PropertyName = "RefreshToken")]
        public string RefreshToken { get; set; }
    }

    /// <summary>
    /// Class representing initialize response data
    /// </summary>
    public class IssInitiateResponseData
	{
        /// <summary>
        /// Link data response
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public IssInitiateResponseLinkData LinkData { get; set; }

        /// <summary>
        /// Response date and time 
        /// </summary>
        [JsonProperty(PropertyName = "response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
	}

    /// <summary>
    /// Class representing initialize response link data object
    /// </summary>
    public class IssInitiateResponseLinkData
    {
        /// <summary>
        /// Response status code
        /// </summary>
        [JsonProperty(PropertyName = "link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }

        /// <summary>
        /// Response content object
        /// </summary>
        [JsonProperty(PropertyName = "link_response_content")]
        public IssInitiateResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Class representing init response content
    /// </summary>
    public class IssInitiateResponseContent : IssResponseContent
    {
        /// <summary>
        /// This is the buffer that will be sent to the client to begin the communication between client tool and ECU.
        /// </summary>
        [JsonProperty(PropertyName = "oemBuffer")]
        public string OemBuffer { get; set; }

        /// <summary>
        /// This is the session id that will be used by GatewayApp to identify the ECU responses that would be ABS specific or Airbag specific
        /// or module specific otherwise. In ECU communication, ignition is on and engine off that installer need to send this inputs before initiating the request.
        /// For proper setup with ECU.Module specific data gateway app uses oempackage inputs send by the application. oem package is sent as part of the link request.
        /// The module specific data will be seen only after PKI authentication has been successful
        /// </summary>
        [JsonProperty(PropertyName = "sessionId")]
        public string SessionId { get; set; }
	}

    /// <summary>
    /// Class representing the link data on the ISS web service
    /// </summary>
    public class IssLinkData
    {
        /// <summary>
        /// This is a tag received on successful authentication. This value is needed to be stored for subsequent communication with the GetGateWay.
        /// This token is valid only for specific duration. Once the token is expired, application needs to get the new token.
        /// </summary>
        [JsonProperty(PropertyName = "IdToken")]
        public string IdToken { get; set; }

        /// <summary>
        /// Challenge data as part of PKI based authentication
        /// </summary>
        [JsonProperty(PropertyName = "ecuChallenge")]
        public string EcuChallenge { get; set; }

        /// <summary>
        /// UUID to identify the ECU.
        /// </summary>
        [JsonProperty(PropertyName = "ecuPKIUUID")]
        public string EcuPkiUuid { get; set; }

        /// <summary>
        /// ECU Serial Number
        /// </summary>
        [JsonProperty(PropertyName = "ecuSN")]
        public string EcuSerialNumber { get; set; }

        /// <summary>
        /// OEM ID in hex
        /// </summary>
        [JsonProperty(PropertyName = "oemID")]
        public string OemId { get; set; }

        /// <summary>
        /// Policy type
        /// </summary>
        [JsonProperty(PropertyName = "policyType")]
        public string PolicyType { get; set; }

        /// <summary>
        /// The ID to keep track of application session
        /// </summary>
        [JsonProperty(PropertyName = "sessionID")]
        public string SessionId { get; set; }

        /// <summary>
        /// Tool Manufacturer's UUID
        /// </summary>
        [JsonProperty(PropertyName = "toolMfgUUID")]
        public string ToolMfgUuid { get; set; }

        /// <summary>
        /// Tool's Model UUID
        /// </summary>
        [JsonProperty(PropertyName = "toolModelUUID")]
        public string ToolModelUuid { get; set; }

        /// <summary>
        /// Tool Serial number
        /// </summary>
        [JsonProperty(PropertyName = "toolSerial")]
        public string ToolSerialNumber { get; set; }

        /// <summary>
        /// VIN number
        /// </summary>
        [JsonProperty(PropertyName = "vin")]
        public string Vin { get; set; }
    }

    /// <summary>
    /// Class representing logout request link data object
    /// </summary>
    public class IssLogoutLinkData
    {
        /// <summary>
        /// This is a tag received on successful authentication. This value is needed to be stored for subsequent communication with the GetGateWay.
        /// This token is valid only for specific duration. Once the token is expired, application needs to get the new token.
        /// </summary>
        [JsonProperty(PropertyName = "IdToken")]
        public string IdToken { get; set; }
    }

    /// <summary>
    /// Class representing logout response data
    /// </summary>
    public class IssLogoutResponseData
    {
        /// <summary>
        /// Logout response link data
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public IssLogoutResponseLinkData LinkData { get; set; }

        /// <summary>
        /// Reponse date and time 
        /// </summary>
        [JsonProperty(PropertyName = "response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    /// <summary>
    /// Class representing logout response link data object
    /// </summary>
    public class IssLogoutResponseLinkData
    {
        /// <summary>
        /// Response status code
        /// </summary>
        [JsonProperty(PropertyName = "link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }

        /// <summary>
        /// Logout response link content
        /// </summary>
        [JsonProperty(PropertyName = "link_response_content")]
        public IssResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Class representing refresh token request link data object
    /// </summary>
    public class IssRefreshTokenLinkData
    {
        /// <summary>
        /// Refresh token for this session . This is used in the case of the application wants to communicate with the bundle for more than 2 hours.
        /// </summary>
        [JsonProperty(PropertyName = "RefreshToken")]
        public string RefreshToken { get; set; }
    }

    /// <summary>
    /// Class representing Refresh Token reqponse data
    /// </summary>
    public class IssRefreshTokenResponseData
    {
        /// <summary>
        /// Refresh token response link data
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public IssRefreshTokenResponseLinkData LinkData { get; set; }

        /// <summary>
        /// Response date and time
        /// </summary>
        [JsonProperty(PropertyName = "response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    /// <summary>
    /// Class representing refresh token response link data object
    /// </summary>
    public class IssRefreshTokenResponseLinkData
    {
        /// <summary>
        /// Response status code
        /// </summary>
        [JsonProperty(PropertyName = "link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }

        /// <summary>
        /// Response content
        /// </summary>
        [JsonProperty(PropertyName = "link_response_content")]
        public IssRefreshTokenResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Class representing refresh token response content
    /// </summary>
    public class IssRefreshTokenResponseContent : IssResponseContent
    {
        /// <summary>
        /// This is a tag received on successful authentication. This value is needed to be stored for subsequent communication with the GetGateWay.
        /// </summary>
        [JsonProperty(PropertyName = "IdToken")]
        public string IdToken { get; set; }

        /// <summary>
        /// This value provides the number of seconds token is valid and cannot be reused after
        /// expiration from first point of authentication
        /// </summary>
        [JsonProperty(PropertyName = "ExpiresIn")]
        public string ExpiresIn { get; set; }
    }

    /// <summary>
    /// Class representing authenticate request link data
    /// </summary>
    public class IssLinkRequestData
    {
        /// <summary>
        /// Raw data from the application that needs to be redirected to the ECU.
        /// Primarily for PKI request and response messages.
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public string LinkData { get; set; }

        /// <summary>
        /// OEM ID in hexadecimal string format.
        /// </summary>
        [JsonProperty(PropertyName = "oem_id")]
        public string OemId { get; set; }

        /// <summary>
        /// Bundle ID in hexadecimal string format.
        /// </summary>
        [JsonProperty(PropertyName = "secure_gateway_id")]
        public string SecureGatewayId { get; set; }

        /// <summary>
        /// Device serial number
        /// </summary>
        [JsonProperty(PropertyName = "serial_number")]
        public string DeviceSerialNumber { get; set; }

        /// <summary>
        /// Bundle Access ID in hexadecimal string format. This ID uniquely identifies a bundle. Same as
        /// Secure Gateway ID. Added for consistency with MIMELOR authorization service
        /// </summary>
        [JsonProperty(PropertyName="bundle_access_id")]
        public string BundleAccessId { get; set; }

        /// <summary>
        /// VIN of the vehicle.
        /// </summary>
        [JsonProperty(PropertyName = "vin")]
        public string Vin { get; set; }

        /// <summary>
        /// Three character Coutnry Code
        /// </summary>
        [JsonProperty(PropertyName = "country_code")]
        public string CountryCode { get; set; }

        /// <summary>
        /// EIC Session Id
        /// </summary>
        [JsonProperty(PropertyName = "eic_session_id")]
        public string EicSessionId { get; set; }
    }

        /// <summary>
        /// Represents MIMELOR connect response content
        /// </summary>
    public class IssResponseContent : IIssResponseContent
	{
        /// <summary>
        /// This is an MIMELOR standard error code.
        /// </summary>
        [JsonProperty(PropertyName = "errorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Description of the error.
        /// </summary>
        [JsonProperty(PropertyName = "errorDesc")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Response message from the server.
        /// </summary>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Class representing Sign request response
    /// </summary>
    public class IssSignResponseData
    {
        /// <summary>
        /// Sign response link data
        /// </summary>
        [JsonProperty(PropertyName = "link_data")]
        public IssSignResponseLinkData LinkData { get; set; }

        /// <summary>
        /// Response date and time
        /// </summary>
        [JsonProperty(PropertyName = "response_date_time_utc")]
        public DateTime ResponseDateTimeUtc { get; set; }
    }

    /// <summary>
    /// Class representing sign reponse link data object
    /// </summary>
    public class IssSignResponseLinkData
    {
        /// <summary>
        /// Response status code
        /// </summary>
        [JsonProperty(PropertyName = "link_response_status_code")]
        public IssHttpStatusCode LinkResponseStatusCode { get; set; }

        /// <summary>
        /// Response content
        /// </summary>
        [JsonProperty(PropertyName = "link_response_content")]
        public IssSignResponseContent LinkResponseContent { get; set; }
    }

    /// <summary>
    /// Class representing the sign response content 
    /// </summary>
    public class IssSignResponseContent : IssResponseContent
    {
        /// <summary>
        /// The response returned by the ECU 
        /// </summary>
        [JsonProperty(PropertyName = "sgwChallengeResponse")]
        public string ChallengeResponse { get; set; }

        /// <summary>
        /// ID to keep track of application session
        /// </summary>
        [JsonProperty(PropertyName = "sessionID")]
        public string SessionId { get; set; }
    }
}
