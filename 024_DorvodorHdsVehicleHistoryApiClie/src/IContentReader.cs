/*
 * Converts the body of a 200 HTTP response into a value of type T.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public interface IContentReader<T> where T : class
	{
		Task<T> ReadContentFromAsync(HttpResponseMessage response);
	}
}
