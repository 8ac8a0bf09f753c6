/*
 * Thrown for HTTP 409 replies, with the response body as message.
 */
using System;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions
{
	public class ConflictException : Exception
	{
		public ConflictException(string message) : base(message)
		{
		}
	}
}
