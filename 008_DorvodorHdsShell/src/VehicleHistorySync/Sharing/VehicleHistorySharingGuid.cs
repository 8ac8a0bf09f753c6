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
    }
}
