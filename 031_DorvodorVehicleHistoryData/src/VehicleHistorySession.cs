/*
 * One session's id, creation time, VIN, unit number and platform info, with its entries held as an
 * array.
 */
using System;
using Dorvodor.VehicleHistory.Data.Entries;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistorySession
	{
		public string SessionId { get; set; }
		public DateTime CreationDateTime { get; set; }
		public string Vin { get; set; }
		public string UnitNumber { get; set; }
		public string PlatformInfo { get; set; }
		public VehicleHistoryEntry[] Entries { get; set; }
	}
}
