using System.IO;
using System.Net;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents the state of a synchronous or asynchronous HTTP request.
    /// </summary>
    /// <typeparam name="T">The type of object that the request is expected to deserialize from the response content.</typeparam>
    public class M1HttpRequestState<T> where T : class
    {
        /// <summary>
        /// This field is separate from the auto-properties below, which are what callers read and
        /// write.
        /// </summary>
        private HttpWebRequest _request;

        private M1HttpClientCallback<T> _callback;

        private byte[] _content;

        private Stream _stream;

        /// <summary>
        /// Gets or sets the HTTP request.
        /// </summary>
        public HttpWebRequest Request
        {
            // Not JSON-serialized; this type only carries state between request stages.
            get;
            set;
        }

        /// <summary>
        /// Gets the callback method responsible for handling completion of the HTTP request.
        /// </summary>
        public M1HttpClientCallback<T> Callback
        {
            // Invoked when the request completes. T is constrained to a reference type, so a
            // failed response can hold null data.
            get;
            set;
        }

        /// <summary>
        /// Gets the request body content.
        /// </summary>
        /// <remarks>
        /// The content is synchronously written to the request stream prior to sending the request.
        /// </remarks>
        public byte[] Content
        {
            // Written to the request stream before sending, so it must be set before the stream is
            // opened. Null means no body.
            get;
            set;
        }

        /// <summary>
        /// Gets the request stream.
        /// </summary>
        public Stream RequestStream
        {
            // Held here so the stage that writes the body can reach the stream opened earlier.
            get;
            set;
        }
    }
}
