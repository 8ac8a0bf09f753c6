using Dorvodor.Hds.Shell.CylatoWebReference;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service used for Cylato REST calls
    /// </summary>
    internal class CylatoWebService : ICylatoWebService
    {
        private AuthValues _mobileCylatoAuth;
        /// <summary>
        /// This property stores the information that is required by the
        /// REST calls for authentication 
        /// </summary>
        public AuthValues MobileCylatoAuth
        {
            get { return _mobileCylatoAuth; }
            set { _mobileCylatoAuth = value; }
        }
    }
}
