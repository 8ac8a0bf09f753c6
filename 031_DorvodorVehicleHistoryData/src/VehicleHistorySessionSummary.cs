using System;
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistorySessionSummary
	{
		public int LogNoteCount { get; set; }
		public int RecordingCount { get; set; }
		public int ReportCount { get; set; }
		public string Filename { get; set; }
		public string Vin { get; set; }
		public string UnitNumber { get; set; }
		public DateTime CreationDate { get; set; }
		public string SessionId { get; set; }
		public string PlatformInfo { get; set; }
		public List<string> Components { get; set; }
		public List<VehicleHistoryComponentSummary> ComponentsSummaries { get; set; }
		public bool IsFromCloud { get; set; }

		/// <summary>
		/// Set by the shell's session list from the session's entries: its place in the list, start and end
		/// (UTC, round-trip text), the last distance read (metric and imperial), whether a telltale or a fault was
		/// seen ("1" active, "2" inactive only, "0" none) and how many faults.
		/// </summary>
		public int id { get; set; }
		public string vin => Vin;
		public string start_time_utc { get; set; }
		public string end_time_utc { get; set; }
		public string DistMetric { get; set; }
		public string DistImperial { get; set; }
		public string TelltaleStatus { get; set; }
		public string DTCStatus { get; set; }
		public int DtcCount { get; set; }

		public override string ToString()
		{
			return $"SessionId: {SessionId}, CreationDate: {CreationDate}, VIN: {Vin}";
		}
	}
}
