using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.Hds.VehicleHistoryApi.Client;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Uses both the cloud and the local file store to find vehicle history files.
    /// </summary>
    public class VehicleHistoryFileLocator
    {
        private readonly IVehicleHistoryCloud _cloud;
        private readonly IVehicleHistoryFilesLocalStorage _vehicleHistoryFilesLocalStorage;
    }
}
