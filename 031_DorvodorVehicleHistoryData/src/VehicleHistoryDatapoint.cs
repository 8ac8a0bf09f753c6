/*
 * A component's named reading, with its value and units in both English and metric form.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryDatapoint
	{
		public string Description { get; set; }
		public string EnglishValue { get; set; }
		public string MetricValue { get; set; }
		public string EnglishUnits { get; set; }
		public string MetricUnits { get; set; }
	}
}
