using System.Threading.Tasks;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    /// <summary>
    /// Depends on settings and the connection service, the same as TelnezoSharingGuid.
    /// </summary>
    public class VehicleHistorySharingGuid
    {
        private readonly ISettingsService settings;
        private readonly VehicleHistoryConnectionService cloud;

        internal VehicleHistorySharingGuid(ISettingsService settings, VehicleHistoryConnectionService cloud)
        {
            this.settings = settings;
            this.cloud = cloud;
        }

        /// <summary>
        /// Exchanges the code and, when it is known, shares the vehicle history under the GUID it gives (the domain GUID).
        /// </summary>
        public async Task<GuidForTokenExchangeResult> ApplyAsync(string encryptedTokenExchangeGuid)
        {
            var result = await cloud.GuidForTokenExchange(encryptedTokenExchangeGuid);
            if (result.Data != null)
            {
                settings.DomainGuid = result.Data.Guid.ToString();
                settings.Save();
            }
            return result;
        }
    }
}
