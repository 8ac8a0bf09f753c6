/*
 * Thrown by VehicleHistoryHttpClient when the service answers 500, with a fixed message.
 */
using System;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions
{
	public class ApiServerException : Exception
	{
		public ApiServerException() : base("An unexpected error occured on Vehicle History API server.")
		{
		}
	}
}
