using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Performs the HTTP requests of the MIMELOR authorization clients: posts JSON to an endpoint
    /// (relative discovery urls resolve against BaseUri) and reads the reply into an M1Response.
    /// </summary>
    public class M1HttpClient
    {
        private Action<HttpWebRequest> preHandlingCallback;

        /// <summary>
        /// Base address that relative discovery urls resolve against.
        /// </summary>
        public Uri BaseUri { get; set; }

        /// <summary>
        /// Sets the callback that prepares every request for which no own callback is given.
        /// </summary>
        public void SetPreHandlingCallback(Action<HttpWebRequest> callback)
        {
            preHandlingCallback = callback;
        }

        /// <summary>
        /// Posts requestObject serialized to JSON and returns the response with its content.
        /// </summary>
        public IM1Response JsonPost(object requestObject, string discoveryUrl, Action<HttpWebRequest> callback)
        {
            var response = new M1Response();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(BaseUri == null ? new Uri(discoveryUrl) : new Uri(BaseUri, discoveryUrl));
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Accept = "application/json";
                (callback ?? preHandlingCallback)?.Invoke(request);
                response.Request = request;
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(requestObject));
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    ReadResponse(response, httpResponse);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse httpResponse)
            {
                response.Exception = ex;
                ReadResponse(response, httpResponse);
                try { response.ErrorData = JsonConvert.DeserializeObject<M1ErrorResponseData>(response.Content); } catch (JsonException) { }
            }
            catch (Exception ex)
            {
                response.Exception = ex;
            }
            return response;
        }

        /// <summary>
        /// Returns the response content of a 201 Created response, otherwise null.
        /// </summary>
        protected string Handle201StringResponse(IM1Response response)
        {
            return response.StatusCode == HttpStatusCode.Created ? response.Content : null;
        }

        private static void ReadResponse(M1Response response, HttpWebResponse httpResponse)
        {
            response.StatusCode = httpResponse.StatusCode;
            response.StatusDescription = httpResponse.StatusDescription;
            using (var reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response.Content = reader.ReadToEnd();
            }
        }
    }
}
