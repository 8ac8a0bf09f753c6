using System.IO;
using System.Net;
using Dorvodor.Hds.Shell.CylatoWebReference;
using Dorvodor.Hds.Shell.Helper;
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

        private readonly string url;

        public CylatoWebService() : this(Settings.Default.CylatoWebServiceUrl)
        {
        }

        public CylatoWebService(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The trial days the server grants this machine; null when the server can't be reached.
        /// </summary>
        public int? GetTrialDaysRemaining()
        {
            try
            {
                using (var service = new CylatoService { Url = url })
                {
                    return service.TrialDaysRemaining(MachineId.GetMachineId());
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        /// <summary>
        /// Uploads the vehicle summary report file; true when the server stored it.
        /// </summary>
        public bool UploadVehicleSummaryReport(string path)
        {
            try
            {
                using (var service = new CylatoService { Url = url })
                {
                    return !string.IsNullOrEmpty(service.SaveSummaryReport(MobileCylatoAuth, Path.GetFileName(path), File.ReadAllBytes(path)));
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
