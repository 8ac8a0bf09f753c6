using System;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public class TelnezoSharingGuid
    {
        private readonly ISettingsService settings;
        private readonly VehicleHistoryConnectionService cloud;
        /// <summary>
        /// This field is not readonly, so the guid can change after construction.
        /// </summary>
        private Guid guidForTokenExchange;
    }
}
