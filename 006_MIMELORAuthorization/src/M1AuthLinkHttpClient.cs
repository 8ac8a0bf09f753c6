/*
 * Posts a JSON authentication-link request to a discovery endpoint with a bearer Authorization
 * header and returns the response body as a string. BearerPost registers a header callback with
 * the base client, sends through JsonPost with a per-request callback that adds the same header,
 * then passes the response to Handle201StringResponse for the result.
 */
using System.Net;
using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Preforms HTTP requests and responses necessary to perform MIMELOR authentication link endpoint response.
    /// Inherits all methods from M1HttpClient, only some defaults are different and added new methods.
    /// </summary>
    /// <remarks>
    /// The client tracks the http request, http response and http response stream.
    /// Once you have completed handling the response, this class should be disposed. 
    /// Calling dispose will close any response streams and the http connection.
    /// </remarks>
    public class M1AuthLinkHttpClient : M1HttpClient
    {
        /// <summary>
        /// The trailing space separates scheme and token, so token abc yields the header value
        /// "Bearer abc".
        /// </summary>
        const string SchemeBearer = "Bearer ";

        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings();

        /// <summary>
        /// Post an authentication link request object and return string AuthLink.
        /// Expect a 201 success response.
        /// </summary>
        /// <remarks>
        /// The content response from the endpoint is intentionally returned as a string and not deserialized to an object.
        /// The authentication link response is not always JSON, though switching and detecting may be possible.
        /// </remarks>
        /// <param name="requestObject">The contract object to transmit, which will be serialized to json.</param>
        /// <param name="discoveryUrl">The relative discovery url.</param>
        /// <param name="bearerToken">The bearer token.</param>
        /// <returns>The MIMELOR response object.</returns>
        public string BearerPost(object requestObject, string discoveryUrl, string bearerToken) {

            // Make a request
            SetPreHandlingCallback((request) =>
            {
                request.Headers.Add(HttpRequestHeader.Authorization, SchemeBearer + bearerToken);
            });

            // JsonPost serializes requestObject to JSON; discoveryUrl is relative, for example
            // M1DiscoveryIds.AuthenticateLink.
            IM1Response response = JsonPost(requestObject, discoveryUrl, (request) =>
            {
                request.Headers.Add(HttpRequestHeader.Authorization, SchemeBearer + bearerToken);
            });

            return Handle201StringResponse(response);

        }

    }
}
