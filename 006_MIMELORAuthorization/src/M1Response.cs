using System;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an M1 Authorization response.
    /// </summary>
    public class M1Response : IM1Response
    {
        /// <summary>
        /// Callers use the auto-properties below, which are separate from these fields.
        /// </summary>
        private string responseContent;

        private M1ErrorResponseData responseErrorData;

        private Exception responseException;

        private HttpWebRequest responseRequest;

        private HttpStatusCode responseStatusCode;

        private string responseStatusText;

        /// <summary>
        /// Gets the content of the response.
        /// </summary>
        public string Content
        {
            // The raw body text, kept even when ErrorData or Data is populated.
            get;
            set;
        }

        /// <summary>
        /// Gets the M1 Authorization error response data.
        /// </summary>
        public M1ErrorResponseData ErrorData
        {
            // Set when the body parses as an error payload. It may be null on success or when
            // parsing fails.
            get;
            set;
        }

        /// <summary>
        /// Gets the exception associated with a response in the event a request or the processing of a response does not succeed.
        /// </summary>
        public Exception Exception
        {
            // Non-null when sending the request or processing the response failed. Check it before
            // trusting the other members.
            get;
            set;
        }

        /// <summary>
        /// Gets the request that resulted in the response.
        /// </summary>
        public HttpWebRequest Request
        {
            // Kept so callers can inspect the original request, such as its URI or method.
            get;
            set;
        }

        /// <summary>
        /// Gets the HTTP response status code.
        /// </summary>
        public HttpStatusCode StatusCode
        {
            // May be the default value of 0 when no HTTP response was received, for example when
            // Exception is set.
            get;
            set;
        }

        /// <summary>
        /// Gets the HTTP response status description.
        /// </summary>
        public string StatusDescription
        {
            // The HTTP reason phrase, separate from the error payload in ErrorData.
            get;
            set;
        }
    }
}
