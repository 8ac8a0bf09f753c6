/*
 * An exception that wraps an inner exception and carries a VehicleHistoryErrorCode, which stays
 * settable after construction.
 */
using System;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryException : Exception
	{
		public VehicleHistoryException(string message, Exception innerException, VehicleHistoryErrorCode errorCode) : base(message, innerException)
		{
			ErrorCode = errorCode;
		}

		public VehicleHistoryErrorCode ErrorCode { get; set; }
	}
}
