/*
 * Sends HTTP requests to the service and turns the replies into M1Response objects, either
 * blocking or through a chain of Begin/End callbacks. A caller builds an HttpWebRequest with
 * GetRequest, can sign it with the value from GenerateM1DigestAuthValue, stores it on a response
 * or request state, then calls Execute or ExecuteAsync. Both paths end in ReadResponseCore, which
 * fills the status, the raw text, the deserialized data or the image bytes according to the
 * content type. HandleException fills the same response from a failed reply and parses its body
 * into M1ErrorResponse. Endpoint discovery is one such unsigned GET to a fixed discovery path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Error body from the service, read by HandleException either from JSON or from XML whose root
	/// element is named response.
	/// </summary>
	public class M1ErrorResponse
	{
		private HttpStatusCode httpStatusCode;

		private int httpStatusCodeInt;

		private object details;

		private string error;

		private string message;

		/// <summary>
		/// JSON-only view of http_status_code; XML reads the same element into HttpStatusCodeInt
		/// instead, so which of the two is filled depends on the reply format.
		/// </summary>
		[XmlIgnore]
		[JsonProperty("http_status_code")]
		public HttpStatusCode HttpStatusCode
		{
			get
			{
				return httpStatusCode;
			}
			set
			{
				httpStatusCode = value;
			}
		}

		[JsonIgnore]
		[XmlElement("http_status_code")]
		public int HttpStatusCodeInt
		{
			get
			{
				return httpStatusCodeInt;
			}
			set
			{
				httpStatusCodeInt = value;
			}
		}

		/// <summary>
		/// Typed as object, so from JSON this holds whatever Json.NET produces for an untyped
		/// value, such as a JObject for a nested object.
		/// </summary>
		[XmlElement("details")]
		[JsonProperty("details")]
		public object Details
		{
			get
			{
				return details;
			}
			set
			{
				details = value;
			}
		}

		[XmlElement("error")]
		[JsonProperty("error")]
		public string Error
		{
			get
			{
				return error;
			}
			set
			{
				error = value;
			}
		}

		[JsonProperty("message")]
		[XmlElement("message")]
		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}
	}
	public class M1HttpClient
	{
		protected const string FamilyId = "dorvodor";

		/// <summary>
		/// When true, a JSON reply goes through CleanResponseContent before deserializing, while
		/// Content always keeps the text exactly as received.
		/// </summary>
		protected bool cleanJson;

		/// <summary>
		/// Blocking discovery: an unsigned GET with no body whose JSON reply is deserialized into
		/// T.
		/// </summary>
		protected M1Response<T> DiscoverEndpoints<T>(Uri uri, string[] endpoints)
		{
			Uri discoveryUri = BuildDiscoveryUri(uri, endpoints);
			M1Response<T> response = new M1Response<T>();
			response.Request = GetRequest(discoveryUri, HttpMethods.GET, null, 0);
			return Execute(response, null);
		}

		protected void DiscoverEndpointsAsync<T>(Uri uri, string[] endpoints, M1HttpClientCallback<M1Response<T>> callback)
		{
			Uri discoveryUri = BuildDiscoveryUri(uri, endpoints);
			M1HttpRequestState<M1Response<T>> state = new M1HttpRequestState<M1Response<T>>
			{
				Callback = callback
			};
			state.Request = GetRequest(discoveryUri, HttpMethods.GET, null, 0);
			ExecuteAsync(state);
		}

		private Uri BuildDiscoveryUri(Uri baseUri, string[] endpoints)
		{
			string query = "endpoints=" + string.Join("&endpoints=", endpoints);
			return new Uri($"{baseUri}{(baseUri.ToString().EndsWith("/") ? string.Empty : "/")}api/service/v1/discovery?{query}");
		}

		protected string ConvertToQueryString(object requestData)
		{
			// requestData is serialized to a JSON object and parsed back into key/value pairs.
			// Pairs with null values are dropped and values are used as
			// written, so {"a":1,"b":null,"c":"x y"} gives "a=1&c=x y".
			Dictionary<string, object> dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(requestData));
			List<string> list = new List<string>(dictionary.Count);
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				if (item.Value != null)
				{
					list.Add(string.Format("{0}={1}", item.Key, item.Value));
				}
			}
			return string.Join("&", list.ToArray());
		}

		protected string GetSafeQueryString(object requestData)
		{
			Dictionary<string, object> dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(requestData));
			List<string> list = new List<string>(dictionary.Count);
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				if (item.Value != null)
				{
					// Same walk as ConvertToQueryString, but each value is URL-encoded, so the
					// example there gives "a=1&c=x+y".
					list.Add(string.Format("{0}={1}", item.Key, WebUtility.UrlEncode(item.Value.ToString())));
				}
			}
			if (list.Count != 0)
			{
				return string.Join("&", list.ToArray());
			}
			return string.Empty;
		}

		protected HttpWebRequest GetRequest(Uri uri, HttpMethods methodType, string authorizationValue)
		{
			return GetRequest(uri, methodType, authorizationValue, 0);
		}

		protected HttpWebRequest GetRequest(Uri uri, HttpMethods methodType, string authorizationValue, int contentLength)
		{
			// Defaults to asking for JSON replies.
			return GetRequest(uri, methodType, authorizationValue, contentLength, useJson: true);
		}

		protected HttpWebRequest GetRequest(Uri uri, HttpMethods methodType, string authorizationValue, int contentLength, bool useJson)
		{
			HttpWebRequest request = CreateHttpWebRequest(uri);
			request.Accept = (useJson ? "application/json" : "application/xml");
			request.Method = methodType.ToString();
			request.ContentType = "application/x-www-form-urlencoded";
			// The caller must pass the exact length of the body that Execute or ExecuteAsync will
			// later write, and 0 when there is none.
			request.ContentLength = contentLength;
			if (!string.IsNullOrEmpty(authorizationValue))
			{
				request.Headers.Add("Authorization", authorizationValue);
			}
			return request;
		}

		protected HttpWebRequest CreateHttpWebRequest(Uri uri)
		{
			return (HttpWebRequest)WebRequest.Create(uri);
		}

		protected HttpWebResponse EndGetResponse(HttpWebRequest request, IAsyncResult asyncResult)
		{
			return (HttpWebResponse)request.EndGetResponse(asyncResult);
		}

		protected HttpWebResponse GetResponse(HttpWebRequest request)
		{
			return (HttpWebResponse)request.GetResponse();
		}

		protected static void HandleException<T>(M1Response response, Exception ex)
		{
			// The exception is always recorded. Status, Content and ErrorData are filled only when
			// a WebException carries a server reply.
			response.Exception = ex;
			if (!(ex is WebException webException) || webException.Response == null)
			{
				return;
			}
			if (webException.Response is HttpWebResponse httpWebResponse)
			{
				response.StatusCode = httpWebResponse.StatusCode;
				response.StatusDescription = httpWebResponse.StatusDescription;
			}
			try
			{
				using Stream stream = webException.Response.GetResponseStream();
				using StreamReader streamReader = new StreamReader(stream);
				response.Content = streamReader.ReadToEnd();
				// The content type must match exactly; any other type, even JSON with a charset
				// parameter, is tried as XML.
				if (string.Equals(webException.Response.ContentType, "application/json"))
				{
					response.ErrorData = JsonConvert.DeserializeObject<M1ErrorResponse>(response.Content);
					return;
				}
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(M1ErrorResponse), new XmlRootAttribute("response"));
				using StringReader textReader = new StringReader(response.Content);
				using XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
				response.ErrorData = xmlSerializer.Deserialize(xmlReader) as M1ErrorResponse;
			}
			catch
			{
			}
		}

		protected void ReadResponse<T>(M1Response<T> response)
		{
			ReadResponseCore(response, null, null);
		}

		protected void EndReadResponse<T>(M1Response<T> response, M1HttpRequestState<M1Response<T>> state, IAsyncResult asyncResult)
		{
			ReadResponseCore(response, state, asyncResult);
		}

		private void ReadResponseCore<T>(M1Response<T> response, M1HttpRequestState<M1Response<T>> state, IAsyncResult asyncResult)
		{
			if (response.Request != null)
			{
				response.Request.AllowAutoRedirect = false;
			}
			// A null asyncResult means the blocking path; otherwise the request on the async state
			// is completed.
			HttpWebResponse httpWebResponse = ((asyncResult == null) ? GetResponse(response.Request) : EndGetResponse(state.Request, asyncResult));
			try
			{
				response.StatusCode = httpWebResponse.StatusCode;
				response.StatusDescription = httpWebResponse.StatusDescription;
				// For a response that is not displayable only the status is recorded, and the body
				// is never read.
				if (!response.IsDisplayable)
				{
					return;
				}
				using Stream stream = httpWebResponse.GetResponseStream();
				// The trimmed, lower-cased type must equal one of the known types exactly, so a
				// value that carries parameters goes to the unexpected-type branch.
				string contentType = httpWebResponse.ContentType.Trim().ToLowerInvariant();
				if (string.Equals(contentType, "application/json"))
				{
					using StreamReader streamReader = new StreamReader(stream);
					response.Content = streamReader.ReadToEnd();
					response.Data = JsonConvert.DeserializeObject<T>(cleanJson ? CleanResponseContent(response.Content) : response.Content);
				}
				else if (string.Equals(contentType, "application/xml"))
				{
					using StreamReader streamReader2 = new StreamReader(stream);
					response.Content = StripResponseEnvelope(streamReader2.ReadToEnd());
				}
				else if (string.Equals(contentType, "image/jpeg") || string.Equals(contentType, "image/svg+xml"))
				{
					long contentLength = httpWebResponse.ContentLength;
					// A known length is read in 16 KB chunks; when the length is missing (-1) or
					// zero, the stream is read one byte at a time until it ends.
					response.GraphicContent = ((contentLength > 0) ? ReadBytes(stream, contentLength) : ReadAllBytes(stream));
					response.GraphicType = (string.Equals(contentType, "image/svg+xml") ? ImageType.Svg : ImageType.Jpg);
				}
				else
				{
					// Nothing is thrown here; the caller sees the error only through
					// response.Exception.
					response.Exception = new InvalidOperationException(string.Format("Unexpected content type received: {0}", httpWebResponse.ContentType));
				}
			}
			finally
			{
				if (httpWebResponse != null)
				{
					((IDisposable)httpWebResponse).Dispose();
				}
			}
		}

		private byte[] ReadBytes(Stream stream, long length)
		{
			byte[] buffer = new byte[16384];
			int read = 0;
			long total = 0L;
			MemoryStream memoryStream = new MemoryStream();
			// The loop stops when the stream ends, so a short body returns fewer bytes than
			// length.
			while (total < length)
			{
				read = stream.Read(buffer, 0, buffer.Length);
				if (read > 0)
				{
					memoryStream.Write(buffer, 0, read);
					total += read;
				}
				else
				{
					break;
				}
			}
			return memoryStream.ToArray();
		}

		private byte[] ReadAllBytes(Stream stream)
		{
			MemoryStream memoryStream = new MemoryStream();
			int value = stream.ReadByte();
			while (value != -1)
			{
				memoryStream.WriteByte((byte)value);
				value = stream.ReadByte();
			}
			return memoryStream.ToArray();
		}

		protected static string CleanResponseContent(string content)
		{
			if (string.IsNullOrEmpty(content))
			{
				return content;
			}
			// Unwraps JSON that was sent as an escaped string: {"d":"{\"x\":1}"} first becomes
			// {"d":"{"x":1}"} and then {"d":{"x":1}}.
			return content.Replace("\\\"", "\"").Replace("\"{", "{").Replace("}\"", "}");
		}

		private string StripResponseEnvelope(string content)
		{
			int start = content.IndexOf("<response>");
			int end = content.LastIndexOf("</response>");
			if (start <= -1 || end <= -1)
			{
				return content;
			}
			// Keeps the text between the first <response> and the last </response>, so
			// "<response><a/></response>" gives "<a/>"; if either tag is missing, the text comes
			// back unchanged.
			return content.Substring(start + "<response>".Length, end - start - "<response>".Length);
		}

		protected M1Response<T> Execute<T>(M1Response<T> response)
		{
			return Execute(response, null);
		}

		protected M1Response<T> Execute<T>(M1Response<T> response, byte[] postDataBytes)
		{
			try
			{
				// The body is written and its stream closed before the response is requested.
				if (postDataBytes != null && postDataBytes.Length != 0)
				{
					using Stream stream = response.Request.GetRequestStream();
					stream.Write(postDataBytes, 0, postDataBytes.Length);
				}
				ReadResponse(response);
			}
			catch (WebException ex)
			{
				// Only WebException is caught here; any other exception reaches the caller.
				HandleException<T>(response, ex);
			}
			return response;
		}

		protected void ExecuteAsync<T>(M1HttpRequestState<M1Response<T>> state)
		{
			// With a body the chain is OnGetRequestStream, then OnWriteRequestStream, then
			// OnGetResponse; without one it goes straight to OnGetResponse.
			if (state.Content != null && state.Content.Length != 0)
			{
				state.Request.BeginGetRequestStream(OnGetRequestStream<T>, state);
			}
			else
			{
				state.Request.BeginGetResponse(OnGetResponse<T>, state);
			}
		}

		protected void OnGetRequestStream<T>(IAsyncResult asyncResult)
		{
			M1HttpRequestState<M1Response<T>> state = (M1HttpRequestState<M1Response<T>>)asyncResult.AsyncState;
			try
			{
				state.RequestStream = state.Request.EndGetRequestStream(asyncResult);
				state.RequestStream.BeginWrite(state.Content, 0, state.Content.Length, OnWriteRequestStream<T>, state);
			}
			catch (Exception ex)
			{
				// A failure at any step hands the callback a new response that carries only the
				// exception, so each step ends the chain either by starting the next step or by
				// calling back.
				M1Response<T> response = new M1Response<T>();
				HandleException<T>(response, ex);
				state.Callback(response);
			}
		}

		protected void OnWriteRequestStream<T>(IAsyncResult asyncResult)
		{
			M1HttpRequestState<M1Response<T>> state = (M1HttpRequestState<M1Response<T>>)asyncResult.AsyncState;
			try
			{
				state.RequestStream.EndWrite(asyncResult);
				state.RequestStream.Close();
				state.Request.BeginGetResponse(OnGetResponse<T>, state);
			}
			catch (Exception ex)
			{
				M1Response<T> response = new M1Response<T>();
				HandleException<T>(response, ex);
				state.Callback(response);
			}
		}

		protected void OnGetResponse<T>(IAsyncResult asyncResult)
		{
			M1HttpRequestState<M1Response<T>> state = (M1HttpRequestState<M1Response<T>>)asyncResult.AsyncState;
			// A new response is filled here, not the one built by the caller, so the callback
			// receives only what was read from the reply.
			M1Response<T> response = new M1Response<T>();
			try
			{
				EndReadResponse(response, state, asyncResult);
			}
			catch (Exception ex)
			{
				HandleException<T>(response, ex);
			}
			state.Callback(response);
		}

		/// <summary>
		/// Digest chain: hash the credentials, hash method and path, then hash
		/// "credentialHash:nonce:methodAndUriHash"; each MD5 result is written as 32 lowercase hex
		/// characters.
		/// </summary>
		private static string ComputeDigestResponse(string credentials, string methodAndUri, string nonce)
		{
			using MD5 md5 = MD5.Create();
			byte[] credentialBytes = Encoding.UTF8.GetBytes(credentials);
			string credentialHash = BitConverter.ToString(md5.ComputeHash(credentialBytes)).Replace("-", "").ToLower();
			byte[] methodAndUriBytes = Encoding.UTF8.GetBytes(methodAndUri);
			string methodAndUriHash = BitConverter.ToString(md5.ComputeHash(methodAndUriBytes)).Replace("-", "").ToLower();
			byte[] responseBytes = Encoding.UTF8.GetBytes(string.Format("{0}:{1}:{2}", credentialHash, nonce, methodAndUriHash));
			return BitConverter.ToString(md5.ComputeHash(responseBytes)).Replace("-", "").ToLower();
		}

		protected static string GenerateM1DigestAuthValue(Uri uri, string httpMethod, string accessId, string secret)
		{
			// The realm here must match the realm in the header below, because the server
			// recomputes the same hash from the header fields.
			string credentials = string.Format("{0}:{1}:{2}", accessId, "auth.vendor.example", secret);
			// httpMethod and uri must be the ones the request is actually sent with; only the path
			// and query are signed, not the host.
			string methodAndUri = string.Format("{0}:{1}", httpMethod, uri.PathAndQuery);
			// A new nonce on every call gives each request its own header value.
			string nonce = CreateNonce();
			string value = ComputeDigestResponse(credentials, methodAndUri, nonce);
			return string.Format("Digest username=\"{0}\", nonce=\"{1}\", realm=\"{2}\", uri=\"{3}\", response=\"{4}\"", accessId, nonce, "auth.vendor.example", uri.PathAndQuery, value);
		}

		private static string CreateNonce()
		{
			// Guid's default text has only hex digits and hyphens, so the result is 15 lowercase
			// hex characters taken from the first groups.
			return Guid.NewGuid().ToString().Replace("{", "").Replace("}", "").Replace("-", "").Substring(0, 15);
		}
	}
}
