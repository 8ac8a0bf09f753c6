/*
 * Runs one vehicle history synchronization, hands its result to the configured failure writers and
 * then reduces the outcome to an integer code.
 */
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
        private int _vehicleHistorySyncResult;

        private readonly ISyncFailuresReportingConfiguration _reporting;

        public VehicleHistorySynchronizationSession(VehicleHistorySync vehicleHistorySync, ISyncFailuresReportingConfiguration reporting)
        {
            _vehicleHistorySync = vehicleHistorySync;
            _reporting = reporting;
        }

        /// <summary>
        /// 0 synced, 1 not able to run, 2 unauthorized, 3 failed.
        /// </summary>
        public int Result => _vehicleHistorySyncResult;

        public async System.Threading.Tasks.Task<VehicleHistorySyncResult> RunAsync()
        {
            var result = await _vehicleHistorySync.SynchronizeAsync();
            result.Report(_reporting);
            // The checks go in order, so a run that could not start gives 1 even if other flags
            // are set, and unauthorized with an exception gives 2. Before the first run, Result
            // reads 0.
            _vehicleHistorySyncResult = !result.SyncIsAbleToRun ? 1 : result.IsUnauthorized ? 2 : result.Exception != null ? 3 : 0;
            return result;
        }
    }
}
