/*
 * Turns an HTTP response into a VehicleHistoryFile by reading the whole body as bytes and taking
 * the file name from the Content-Disposition header.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.ContentReaders
{
	public class FileContentReader : IContentReader<VehicleHistoryFile>
	{
		public async Task<VehicleHistoryFile> ReadContentFromAsync(HttpResponseMessage response)
		{
			var contents = await response.Content.ReadAsByteArrayAsync();
			var fileName = response.Content.Headers.ContentDisposition.FileName;
			
			return new VehicleHistoryFile()
			{
				FileName = fileName,
				Contents = contents
			};
		}
	}
}
