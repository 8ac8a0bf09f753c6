/*
 * Thrown for HTTP 401 replies, after the client marks its token refused.
 */
using System;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions
{
	public class UnauthorizedCallException : Exception
	{
		public UnauthorizedCallException() : base("An unauthorized call was made to Vehicle History API server.")
		{
		}
	}
}
