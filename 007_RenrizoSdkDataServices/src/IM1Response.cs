using System;
using System.Net;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents information about what was returned from our RESTful services.
	/// </summary>
	public interface IM1Response
	{
		/// <summary>
		/// Holds the response body as a string.
		/// </summary>
		string Content
		{
			get;
			set;
		}

		/// <summary>
		/// The <c>HttpStatusCode</c> from the response.
		/// </summary>
		HttpStatusCode StatusCode
		{
			get;
			set;
		}

		/// <summary>
		/// A <c>string</c> holding the description of the response status.
		/// </summary>
		string StatusDescription
		{
			get;
			set;
		}

		/// <summary>
		/// Holds a reference to data returned from API calls that returned an error.
		/// </summary>
		M1ErrorResponse ErrorData
		{
			get;
			set;
		}

		/// <summary>
		/// A reference to the original Http request.
		/// </summary>
		HttpWebRequest Request
		{
			get;
			set;
		}

        /// <summary>
        /// If there was an exception during the attempt to turn the response into a string, this will
        /// hold that information, otherwise, null.
        /// </summary>
        Exception Exception
        {
            get;
        }

        /// <summary>
        /// Something went wrong with the request that indicates that the auth token is bad.
        /// Usually this means that a re-auth is needed.
        /// </summary>
        bool IsUnauthorized
        {
            get;
        }

        bool IsDisplayable
        {
            get;
        }

        /// <summary>
        /// The request got a success status code and raised no exception.
        /// </summary>
        bool WasSuccessful
        {
            get;
        }
	}

    namespace AuthLink
    {
    public interface IIssResponseContent
    {
        /// <summary>
        /// Error code returned by ISS service
        /// </summary>
        string ErrorCode { get; set; }

        /// <summary>
        /// Description for the ISS error code
        /// </summary>
        string ErrorDescription { get; set; }

        /// <summary>
        /// Message for the ISS error code
        /// </summary>
        string Message { get; set; }
    }

    /// <summary>
    /// Http Status Codes that returns by IssHttpClient
    /// </summary>
    public enum IssHttpStatusCode
    {
        Success = 200,
        MalformedRequest = 400,
        Unauthorized = 401,
        AccessDenied = 403,
        ServiceTimeout = 502,
        OemError = 503,
        EndpointTimeout = 504,
        AutoAuthError = 450,
        SessionLimitExceeded = 429
    }
    }

	/// <summary>
	/// Generic response contract. Used to sent deserialized data.
	/// </summary>
	/// <typeparam name="T">The type of the data.</typeparam>
	public interface IM1Response<T>
	{
		/// <summary>
		/// Holds the deserialized data.
		/// </summary>
		T Data
		{
			get;
		}
	}
}
