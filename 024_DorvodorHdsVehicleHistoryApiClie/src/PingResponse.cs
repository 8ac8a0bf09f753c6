namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public class PingResponse
	{
		public string Response { get; set; }
	}
}
