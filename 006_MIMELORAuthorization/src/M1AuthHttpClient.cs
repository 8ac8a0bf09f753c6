using System.Net.Http;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Class represeting MIMELOR standards authentication http client
    /// </summary>
    public class M1AuthHttpClient : M1HttpClient
    {
        /// <summary>
        /// Placeholders fill in the order username, nonce, realm, uri, response, so the format
        /// arguments must be passed in that same order.
        /// </summary>
        private const string WwwAuthenticateHeaderFormatString = "Digest username=\"{0}\", nonce=\"{1}\", realm=\"{2}\", uri=\"{3}\", response=\"{4}\"";
        private const string Username = "tooluser";
        private const string Realm = "auth.service.example";

        /// <summary>
        /// Maps a service status code to the result code used by the client
        /// </summary>
        internal static int ToResultCode(int code)
        {
            // Each listed service code maps to exactly one result code.
            switch (code)
            {
                case 61:
                    return -127;
                case 63:
                    return -8;
                case 66:
                    return -118;
                case 69:
                    return -128;
                case 72:
                    return -4;
                // Any code not listed, including zero and negative values, becomes -1.
                default:
                    return -1;
            }
        }
    }
}
