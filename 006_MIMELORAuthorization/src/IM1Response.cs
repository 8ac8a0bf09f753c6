/*
 * Response contracts for the web service: the untyped form carries the status, raw content, any
 * exception, parsed error data and the request, while the generic form adds only typed Data and
 * does not inherit the untyped one, so a class must implement both to offer both.
 */
using System;
using System.Linq;
using System.Net;

namespace MIMELOR.Authorization {
	/// <summary>
	/// Represents an http response from an MIMELOR web service.
	/// </summary>
	public interface IM1Response {

		// Http Status Code
		HttpStatusCode StatusCode { get; set; }

		// Description of the status code
		string StatusDescription { get; set; }

		// Content of the response, typically a JSON string.
		String Content { get; set; }

		// Exception of the response
		Exception Exception { get; }

		// Error Data
		M1ErrorResponseData ErrorData { get; set; }

        HttpWebRequest Request { get; set; }

    }

	/// <summary>
	/// Represents an http response from an MIMELOR web service.
	/// </summary>
	/// <typeparam name="T">An object that represents the api contract.</typeparam>
	public interface IM1Response<T> {
		// Response data, T is an object representing an MIMELOR contract.
		T Data { get; }
	}

}
