/*
 * A component fault with PID and active flags, plus text fields for the id, FMI and FTB codes with
 * their descriptions, count, state, and the reporting ECU's protocol and address.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryFault
	{
		public bool IsPid { get; set; }
		public bool IsActive { get; set; }
		public string Id { get; set; }
		public string IdType { get; set; }
		public string Description { get; set; }
		public string FmiDescription { get; set; }
		public string Fmi { get; set; }
		public string FtbDescription { get; set; }
		public string Ftb { get; set; }
		public string Count { get; set; }
		public string State { get; set; }
		public string ReportingEcuProtocol { get; set; }
		public string ReportingEcuSourceAddress { get; set; }
	}
}
