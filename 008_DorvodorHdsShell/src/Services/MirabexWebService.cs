using System.Net;
using Dorvodor.Hds.Shell.MirabexWebReference;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The Mirabex product-key server: a key's status and its release.
    /// </summary>
    internal class MirabexWebService : IMirabexWebService
    {
        private readonly string url;

        public MirabexWebService() : this(Settings.Default.MirabexWebServiceUrl)
        {
        }

        public MirabexWebService(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The key's status on the server; null when the server can't be reached.
        /// </summary>
        public status GetProductKeyStatus(string productKey)
        {
            try
            {
                using (var service = new MirabexService { Url = url })
                {
                    return service.getProductKeyStatus(productKey);
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        /// <summary>
        /// Releases the key from this tool; true when the server released it.
        /// </summary>
        public bool ReleaseProductKey(string productKey)
        {
            try
            {
                using (var service = new MirabexService { Url = url })
                {
                    return service.releaseProductKey(productKey);
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
