/*
 * A report known only by its file name, which stays settable.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryReport
	{
		public VehicleHistoryReport(string fileName)
		{
			FileName = fileName;
		}

		public string FileName { get; set; }
	}
}
