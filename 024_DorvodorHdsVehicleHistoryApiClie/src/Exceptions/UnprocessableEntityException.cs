/*
 * Thrown for HTTP 422 replies, with the response body as message.
 */
using System;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions
{
	public class UnprocessableEntityException : Exception
	{
		public UnprocessableEntityException(string message) : base(message)
		{
		}
	}
}
