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

		public override string ToString()
		{
			return $"SessionId: {SessionId}, CreationDate: {CreationDate}, VIN: {Vin}";
		}
	}
}
