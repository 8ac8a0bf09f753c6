/*
 * Bundles one HTTP request's web request, typed callback, body bytes and request stream into a
 * single object with plain read-write properties; nothing here sends data or checks that the
 * fields agree.
 */
using System.Net;
using System.IO;

namespace Renrizo.Sdk.DataServices
{
    public class M1HttpRequestState<T> where T : class
    {
        private HttpWebRequest m_Request;
        private M1HttpClientCallback<T> m_Callback;
        private byte[] m_Content;
        private Stream m_RequestStream;

        public HttpWebRequest Request { get => m_Request; set => m_Request = value; }
        public M1HttpClientCallback<T> Callback { get => m_Callback; set => m_Callback = value; }
        public byte[] Content { get => m_Content; set => m_Content = value; }
        public Stream RequestStream { get => m_RequestStream; set => m_RequestStream = value; }
    }
}
