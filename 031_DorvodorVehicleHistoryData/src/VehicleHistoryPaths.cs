/*
 * GetInstance always returns the same shared object, whose index file, session file, report and
 * recording path strings callers set and read.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryPaths
	{
		private static readonly VehicleHistoryPaths Instance = new VehicleHistoryPaths();

		public static VehicleHistoryPaths GetInstance()
		{
			return Instance;
		}

		public string IndexFileName { get; set; }
		public string SessionFiles { get; set; }
		public string VehicleReports { get; set; }
		public string VehicleRecordings { get; set; }
	}
}
