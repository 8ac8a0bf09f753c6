/*
 * Collects what a service call can yield in one settable object: a text or image body, parsed
 * error data, a caught exception, the originating request and the HTTP status. A generic subclass
 * adds a typed payload, and two flags are read from the status code.
 */
using System;
using System.Net;

namespace Renrizo.Sdk.DataServices
{
    public class M1Response : IM1Response
    {
        private string contentText;
        private byte[] graphicBytes;
        private ImageType graphicKind;
        private M1ErrorResponse errorInfo;
        private Exception exceptionValue;
        private HttpWebRequest webRequest;
        private HttpStatusCode statusCodeValue;
        private string statusText;

        public string Content { get => contentText; set => contentText = value; }
        public byte[] GraphicContent { get => graphicBytes; set => graphicBytes = value; }
        public ImageType GraphicType { get => graphicKind; set => graphicKind = value; }
        public M1ErrorResponse ErrorData { get => errorInfo; set => errorInfo = value; }
        public Exception Exception { get => exceptionValue; set => exceptionValue = value; }
        public HttpWebRequest Request { get => webRequest; set => webRequest = value; }
        public HttpStatusCode StatusCode { get => statusCodeValue; set => statusCodeValue = value; }
        public string StatusDescription { get => statusText; set => statusText = value; }

        /// <summary>
        /// Until StatusCode is set it holds the enum default of zero, so both flags here read
        /// false.
        /// </summary>
        public bool IsUnauthorized => StatusCode == HttpStatusCode.Unauthorized;

        /// <summary>
        /// Only 200 OK and 300 MultipleChoices count, so for example 201 Created or 204 NoContent
        /// give false even though they are success codes.
        /// </summary>
        public bool IsDisplayable => StatusCode == HttpStatusCode.OK || StatusCode == HttpStatusCode.MultipleChoices;

        public bool WasSuccessful => Exception == null && (int)StatusCode >= 200 && (int)StatusCode < 300;
    }

    public class M1Response<T> : M1Response, IM1Response<T>
    {
        private T dataValue;

        public T Data { get => dataValue; set => dataValue = value; }
    }
}
