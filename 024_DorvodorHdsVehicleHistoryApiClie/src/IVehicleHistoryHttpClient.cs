/*
 * Contract of the Vehicle History API client. Metadata passed to SetRequestMetadata travels with
 * later requests. The generic send methods take paths relative to the service URL, send request
 * bodies as JSON and return the converted reply or throw by status. Ping, version, swagger and
 * encrypted-download members cover service checks and replies as raw text.
 */
using System.Threading.Tasks;
using Dorvodor.Hds.VehicleHistoryApi.Client.Model;

namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public interface IVehicleHistoryHttpClient
	{
		void SetRequestMetadata(RequestMetadata newRequestMetadata);
		Task<T> SendHttpGetForAsync<T>(string relativeUrl) where T : class,new();
		Task<bool> IsHttpPostSuccessfulAsync<T>(T element, string relativeUrl);
		Task<T> SendHttpPostAsync<T>(T element, string relativeUrl) where T : class;
		Task<TResponse> SendHttpPostAsync<TRequest, TResponse>(TRequest element, string relativeUrl) where TRequest : class where TResponse : class;
		Task<T> SendHttpPutAsync<T>(T element, string relativeUrl) where T : class;
		Task<TResponse> SendHttpPutAsync<TRequest, TResponse>(TRequest element, string relativeUrl) where TRequest : class where TResponse : class;
		Task<string> SendHttpDeleteForAsync(string relativeUrl);
		string SendHttpGetForSwagger(string relativeUrl);
		Task<string> GetApiVersion();
		bool IsAuthorized { get; }
		Task<PingResponse> PingWithResponseCode();
		Task<string> DownloadEncrypted(DownloadEncryptedParameters parameters);
	}
}
