namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryPaths
	{
		public string IndexFileName { get; set; }
		public string SessionFiles { get; set; }
		public string VehicleReports { get; set; }
		public string VehicleRecordings { get; set; }
	}
}
