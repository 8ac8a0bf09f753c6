/*
 * Outcome of a ping: the body text, the HTTP status and whether it counted as success.
 */
namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public class PingResponse
	{
		public string Response { get; set; }

		public System.Net.HttpStatusCode StatusCode { get; set; }

		public bool Succeeded { get; set; }
	}
}
