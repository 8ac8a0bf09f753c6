using log4net;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public class VehicleHistorySynchronizationSession
    {
        private readonly VehicleHistorySync _vehicleHistorySync;
        /// <summary>
        /// Holds the sync result as a plain int code.
        /// </summary>
        private int _vehicleHistorySyncResult;
    }
}
