/*
 * A downloaded file: its name from Content-Disposition and its raw bytes.
 */
namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public class VehicleHistoryFile
	{
		public string FileName { get; set; }
		public byte[] Contents { get; set; }
	}
}
