/*
 * Reads the response body as text and deserializes it from JSON into T with Newtonsoft.Json; a
 * body of JSON null yields null.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.ContentReaders
{
	public class VehicleHistoryContentReader<T> : IContentReader<T> where T : class
	{
		public async Task<T> ReadContentFromAsync(HttpResponseMessage response)
		{
			var responseContent = await response.Content.ReadAsStringAsync();
			return JsonConvert.DeserializeObject<T>(responseContent);
		}
	}
}
