/*
 * Returns the whole HTTP response body as a string, without any parsing.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.ContentReaders
{
	public class StringContentReader : IContentReader<string>
	{
		public async Task<string> ReadContentFromAsync(HttpResponseMessage response)
		{
			return await response.Content.ReadAsStringAsync();
		}
	}
}
