/*
 * Identifies a component by description, optional source address and channel, protocol and
 * application name.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryComponentSummary
	{
		public string Description { get; set; }
		public int? SourceAddress { get; set; }
		public string Protocol { get; set; }
		public int? Channel { get; set; }
		public string ApplicationName { get; set; }
	}
}
