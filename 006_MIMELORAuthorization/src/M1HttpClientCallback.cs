using System.Linq;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Callback to receive the http response from the m1 endpoint using a generic m1 http client.
    /// </summary>
    public delegate void M1HttpClientCallback<T>(T result) where T : class;
}
