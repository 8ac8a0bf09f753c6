using System.Net.Http;
using Dorvodor.Hds.VehicleHistoryApi.Client;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public class SharingApiCloud : ISharingApiCloud
    {
        /// <summary>
        /// This is a relative path, resolved against the HTTP client's base address.
        /// </summary>
        private const string baseAddress = @"api/emailsharingoption";
        /// <summary>
        /// These keys name the owner and domain guids in requests.
        /// </summary>
        private const string ownerGuidKey = "ownerGuid";
        private const string domainGuidKey = "domainGuid";
        private readonly VehicleHistoryHttpClient client;
    }
}
