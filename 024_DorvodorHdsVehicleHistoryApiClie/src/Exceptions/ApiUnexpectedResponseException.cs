/*
 * Thrown for any response status that the client's response handler has no specific case for; it
 * keeps that status code so callers can inspect it.
 */
using System;
using System.Net;


namespace Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions
{
	public class ApiUnexpectedResponseException : Exception
	{
		public ApiUnexpectedResponseException(HttpStatusCode responseStatusCode) : base($"An unexpected HTTP response status code was received from the Vehicle History API: {responseStatusCode}")
		{
			ResponseStatusCode = responseStatusCode;
		}

		public HttpStatusCode ResponseStatusCode { get; }
	}
}
