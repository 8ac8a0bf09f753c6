/*
 * Exchanges an encrypted token for a GUID through the connection service and keeps that GUID in
 * memory. The settings service is stored, but ExchangeAsync neither reads nor writes it.
 * GuidForTokenExchange is Guid.Empty until an exchange returns data. When a later result has no
 * data, the earlier GUID is kept and the result is still returned.
 */
using System;
using System.Threading.Tasks;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public class TelnezoSharingGuid
    {
        private readonly ISettingsService settings;
        private readonly VehicleHistoryConnectionService cloud;
        private Guid guidForTokenExchange;

        internal TelnezoSharingGuid(ISettingsService settings, VehicleHistoryConnectionService cloud)
        {
            this.settings = settings;
            this.cloud = cloud;
        }

        public Guid GuidForTokenExchange => guidForTokenExchange;

        /// <summary>
        /// Exchanges the code for the GUID the shared sessions are kept by, and keeps it.
        /// </summary>
        public async Task<GuidForTokenExchangeResult> ExchangeAsync(string encryptedTokenExchangeGuid)
        {
            var result = await cloud.GuidForTokenExchange(encryptedTokenExchangeGuid);
            if (result.Data != null)
                guidForTokenExchange = result.Data.Guid;
            return result;
        }
    }
}
