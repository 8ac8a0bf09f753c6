/*
 * Calls the Vehicle History API over HTTP. Each request builds a fresh HttpClient whose default
 * headers carry the current RequestMetadata, sends to the base URL plus a relative path, and then
 * disposes that client. Replies from the generic send methods pass through HandleResponse, which
 * turns error statuses into exceptions. On 200 it picks a content reader by the response media
 * type: bytes, JSON or plain text. A 401 sets a flag that keeps IsAuthorized false for the rest of
 * this instance's life, and changes to the metadata take effect from the next request on.
 */
using Newtonsoft.Json;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;
using Dorvodor.Hds.VehicleHistoryApi.Client.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public class VehicleHistoryHttpClient : IVehicleHistoryHttpClient
	{
		private readonly string serviceBaseUrl;

		/// <summary>
		/// Reassigned and disposed by each request method's using block, so it holds no live client
		/// between calls.
		/// </summary>
		private HttpClient client;

		/// <summary>
		/// Read whenever an HttpClient is created, so SetRequestMetadata affects only later
		/// requests; when null, no custom headers are added.
		/// </summary>
		private RequestMetadata requestMetadata;

		/// <summary>
		/// Keys are media types without parameters; a reply whose type is not listed makes the
		/// dictionary lookup in GetContentReaderType throw KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<string, ContentReaderType> contentReaderTypes = new Dictionary<string, ContentReaderType>() 
		{
			{ "application/octet-stream", ContentReaderType.FileContentReader },
			{ "application/json", ContentReaderType.JsonContentReader },
			{ "text/plain", ContentReaderType.StringContentReader }
		};
		/// <summary>
		/// Stores the URL as given; nothing checks it until a request builds a Uri from it.
		/// </summary>
		public VehicleHistoryHttpClient(string url, RequestMetadata requestMetadata = null)
		{
			serviceBaseUrl = url;
			this.requestMetadata = requestMetadata;   
		}

		/// <summary>
		/// A client for the service an HttpClient is set up for (its BaseAddress).
		/// </summary>
		public VehicleHistoryHttpClient(HttpClient httpClient, RequestMetadata requestMetadata = null)
			: this(httpClient.BaseAddress.ToString().TrimEnd('/'), requestMetadata)
		{
		}

		/// <summary>
		/// A registration token is set, and the service has not refused it since.
		/// </summary>
		public bool IsAuthorized => !string.IsNullOrEmpty(requestMetadata?.RegistrationToken) && !refused;

		/// <summary>
		/// Set only by a 401 in HandleResponse and never cleared, not even by SetRequestMetadata.
		/// </summary>
		private bool refused;

		/// <summary>
		/// Replaces the metadata as a whole; passing null drops all custom headers from later
		/// requests.
		/// </summary>
		public void SetRequestMetadata(RequestMetadata newRequestMetadata)
		{
			requestMetadata = newRequestMetadata;
		}

		/// <summary>
		/// Builds a new HttpClient for one request. A handler from the caller, such as the
		/// certificate handler in DownloadEncrypted, replaces the default handler that uses the
		/// system proxy.
		/// </summary>
		private HttpClient CreateHttpClient(HttpClientHandler handler = null)
		{
			var httpClient = new HttpClient(handler ?? new HttpClientHandler { Proxy = WebRequest.DefaultWebProxy })
			{
				BaseAddress = new Uri(serviceBaseUrl)
			};
			if (requestMetadata != null)
			{
				httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + requestMetadata.RegistrationToken);
				// Always sent, including the constructor default of -1.
				httpClient.DefaultRequestHeaders.Add("SharingOption", requestMetadata.SharingOption.ToString());
				if (!String.IsNullOrWhiteSpace(requestMetadata.DomainGuid))
					httpClient.DefaultRequestHeaders.Add("DomainGuid", requestMetadata.DomainGuid);
				// An ApplicationId of 0, the constructor default, or a negative value sends no
				// header.
				if (requestMetadata.ApplicationId > 0)
					httpClient.DefaultRequestHeaders.Add("ApplicationId", requestMetadata.ApplicationId.ToString());
			}

			return httpClient;
		}

		/// <summary>
		/// A 404 is not an error here and returns a new empty T, which is why T needs a
		/// parameterless constructor; every other status goes through HandleResponse.
		/// </summary>
		public async Task<T> SendHttpGetForAsync<T>(string relativeUrl) where T : class, new()
		{
			var getUrl = new Uri(serviceBaseUrl + "/" + relativeUrl);
			using (client = CreateHttpClient())
			{
				var responseMessage = await client.GetAsync(getUrl);
				if (responseMessage.StatusCode == HttpStatusCode.NotFound)
				{
					return new T();
				}

				return await HandleResponse<T>(responseMessage);
			}
		}

		/// <summary>
		/// Waits on the task's Result, then handles the reply; a 200 body is read according to its
		/// media type and must suit string.
		/// </summary>
		public async Task<string> SendHttpDeleteForAsync(string relativeUrl)
		{
			var deleteUrl = new Uri(serviceBaseUrl + "/" + relativeUrl);
			using (client = CreateHttpClient())
			{
				var task = client.DeleteAsync(deleteUrl);
				var responseMessage = task.Result;
				return await HandleResponse<string>(responseMessage);
			}
		}

		/// <summary>
		/// Synchronous: it blocks on the GET, throws HttpRequestException for any non-success
		/// status and returns the body text without checking its content type.
		/// </summary>
		public string SendHttpGetForSwagger(string relativeUrl)
		{
			var getUrl = new Uri(serviceBaseUrl + "/" + relativeUrl);
			using (client = CreateHttpClient())
			{
				var task = client.GetAsync(getUrl);
				var responseMessage = task.Result;
				responseMessage.EnsureSuccessStatusCode();
				return responseMessage.Content.ReadAsStringAsync().Result;
			}
		}

		/// <summary>
		/// Returns the first value of the api-supported-versions header from GET /ping, or an empty
		/// string when the status is not 200 or the header is absent.
		/// </summary>
		public async Task<string> GetApiVersion()
		{
			var getUrl = new Uri(serviceBaseUrl + "/ping");
			using (client = CreateHttpClient())
			{
				var responseMessage = await client.GetAsync(getUrl);
				if (responseMessage.StatusCode != HttpStatusCode.OK)
					return string.Empty;

				// Searches response headers only, not content headers; if several values exist,
				// only the first is returned.
				var headers = new List<IEnumerable<string>>(from h in responseMessage.Headers where h.Key == "api-supported-versions" select h.Value);
				return headers.Any() ? headers.First().First() : string.Empty;
			}
		}

		/// <summary>
		/// Does not interpret the status: any reply, including error replies, comes back with its
		/// body text, code and success flag.
		/// </summary>
		public async Task<PingResponse> PingWithResponseCode()
		{
			using (client = CreateHttpClient())
			{
				var responseMessage = await client.GetAsync(new Uri(serviceBaseUrl + "/ping"));
				return new PingResponse
				{
					Response = await responseMessage.Content.ReadAsStringAsync(),
					StatusCode = responseMessage.StatusCode,
					Succeeded = responseMessage.IsSuccessStatusCode
				};
			}
		}

		/// <summary>
		/// Posts encrypted data, presenting the client certificate when its file is there, and gives the reply as text.
		/// </summary>
		public async Task<string> DownloadEncrypted(DownloadEncryptedParameters parameters)
		{
			// A separate handler so a certificate can be attached; CreateHttpClient uses it in
			// place of its default and keeps the same proxy setting.
			var handler = new HttpClientHandler { Proxy = WebRequest.DefaultWebProxy };
			// A null, empty or missing path sends the request without a certificate.
			if (File.Exists(parameters.CertificatePath))
				handler.ClientCertificates.Add(new X509Certificate2(parameters.CertificatePath));
			// An absolute Url is used as it is; otherwise it counts as relative, so "reports/x"
			// becomes the base URL plus "/reports/x".
			var url = Uri.TryCreate(parameters.Url, UriKind.Absolute, out var absolute) ? absolute : new Uri(serviceBaseUrl + "/" + parameters.Url);
			using (var httpClient = CreateHttpClient(handler))
			{
				// The body is the encrypted text encoded as UTF-8 with the caller's content type,
				// not JSON; the reply goes through the same status mapping.
				var response = await httpClient.PostAsync(url, new StringContent(parameters.EncryptedData, Encoding.UTF8, parameters.ContentType));
				return await HandleResponse<string>(response);
			}
		}

		/// <summary>
		/// True only for 200; other success codes such as 201 or 204 give false, and no status
		/// throws here.
		/// </summary>
		public async Task<bool> IsHttpPostSuccessfulAsync<T>(T element, string relativeUrl)
		{
			var response = await PerformHttpPostAsync(element, relativeUrl);
			return response.StatusCode == HttpStatusCode.OK;
		}

		/// <summary>
		/// Posts T as JSON and reads the 200 reply back as the same type T.
		/// </summary>
		public async Task<T> SendHttpPostAsync<T>(T element, string relativeUrl) where T : class
		{
			var response = await PerformHttpPostAsync(element, relativeUrl);
			return await HandleResponse<T>(response);
		}

		public async Task<TResponse> SendHttpPostAsync<TRequest, TResponse>(TRequest element, string relativeUrl) where TRequest : class where TResponse : class
		{
			var response = await PerformHttpPostAsync(element, relativeUrl);
			return await HandleResponse<TResponse>(response);
		}

		/// <summary>
		/// PUT counterparts of the POST methods, with the same JSON body and the same status
		/// handling.
		/// </summary>
		public async Task<T> SendHttpPutAsync<T>(T element, string relativeUrl) where T : class
		{
			HttpResponseMessage response = await PerformHttpPutAsync(element, relativeUrl);
			return await HandleResponse<T>(response);
		}

		public async Task<TResponse> SendHttpPutAsync<TRequest, TResponse>(TRequest element, string relativeUrl) where TRequest : class where TResponse : class
		{
			HttpResponseMessage response = await PerformHttpPutAsync(element, relativeUrl);
			return await HandleResponse<TResponse>(response);
		}

		/// <summary>
		/// Only a 200 returns content. A 500, 400, 409, 422 or 401 throws its own exception, and
		/// 400, 409 and 422 carry the body text. Any other status, including 201 or 204, throws
		/// ApiUnexpectedResponseException.
		/// </summary>
		private async Task<T> HandleResponse<T>(HttpResponseMessage response) where T : class
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.InternalServerError:
					throw new ApiServerException();

				case HttpStatusCode.BadRequest:
					// Blocks on reading the body so that the server's error text becomes the
					// exception message.
					throw new InvalidOperationException(response.Content.ReadAsStringAsync().Result);

				case HttpStatusCode.Conflict:
					throw new ConflictException(response.Content.ReadAsStringAsync().Result);

				case (HttpStatusCode)422:
					throw new UnprocessableEntityException(response.Content.ReadAsStringAsync().Result);

				case HttpStatusCode.Unauthorized:
					// Recorded before throwing so that IsAuthorized turns false for this instance.
					refused = true;
					throw new UnauthorizedCallException();

				case HttpStatusCode.OK:
					return await ReadContentAsyncAs<T>(response);

				default:
					throw new ApiUnexpectedResponseException(response.StatusCode);
			}
		}
		/// <summary>
		/// Selects a reader from the response media type, then lets it read the body.
		/// </summary>
		private async Task<T> ReadContentAsyncAs<T>(HttpResponseMessage response) where T : class
		{
			var contentReaderType = GetContentReaderType(response);
			var contentReader = CreateContentReader<T>(contentReaderType);
			return await contentReader.ReadContentFromAsync(response);
		}

		/// <summary>
		/// The casts succeed only when T matches the reader: VehicleHistoryFile for octet-stream
		/// and string for text/plain; any other T throws InvalidCastException. JSON works for any
		/// class T.
		/// </summary>
		private static IContentReader<T> CreateContentReader<T>(ContentReaderType contentReaderType) where T : class
		{
			switch (contentReaderType)
			{
				case ContentReaderType.FileContentReader:
					return (IContentReader<T>)new ContentReaders.FileContentReader();
				
				case ContentReaderType.StringContentReader:
					return (IContentReader<T>)new ContentReaders.StringContentReader();
				
				case ContentReaderType.JsonContentReader:
					return new ContentReaders.VehicleHistoryContentReader<T>();
				
				default:
					throw new InvalidOperationException("Unexpected response ContentType!");

			}
		}

		/// <summary>
		/// Uses only the media type, so "application/json; charset=utf-8" maps to the JSON reader.
		/// </summary>
		private ContentReaderType GetContentReaderType(HttpResponseMessage response)
		{
			return contentReaderTypes[response.Content.Headers.ContentType.MediaType];
		}

		/// <summary>
		/// Serializes element to JSON and POSTs it, returning the raw response so callers can apply
		/// their own status handling.
		/// </summary>
		private async Task<HttpResponseMessage> PerformHttpPostAsync<T>(T element, string relativeUrl)
		{
			var postUrl = new Uri(serviceBaseUrl + "/" + relativeUrl);
			var content = CreateHttpContentFrom(element);
			using (client = CreateHttpClient())
			{
				var responseMessage = await client.PostAsync(postUrl, content);
				return responseMessage;
			}
		}

		private async Task<HttpResponseMessage> PerformHttpPutAsync<T>(T element, string relativeUrl) where T : class
		{
			var putUrl = new Uri(serviceBaseUrl + "/" + relativeUrl);
			var content = CreateHttpContentFrom(element);
			using (client = CreateHttpClient())
			{
				var response = await client.PutAsync(putUrl, content);
				return response;
			}
		}

		/// <summary>
		/// Uses the default settings of Newtonsoft.Json; a null element becomes the JSON text null.
		/// </summary>
		private static StringContent CreateHttpContentFrom<T>(T element)
		{
			var jsonString = JsonConvert.SerializeObject(element);
			var content = new StringContent(jsonString, Encoding.UTF8, "application/json");
			return content;
		}

		/// <summary>
		/// The values in contentReaderTypes; CreateContentReader turns each one into a reader
		/// instance.
		/// </summary>
		private enum ContentReaderType
		{
			FileContentReader,
			JsonContentReader,
			StringContentReader
		}
	}
}
