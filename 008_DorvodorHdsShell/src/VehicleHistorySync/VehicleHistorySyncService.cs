using System;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Runs the vehicle-history cloud sync in the background, every half hour from Start, one run at a time, and
    /// tells whether the cloud answered the last run. Nothing is uploaded while sharing is off.
    /// </summary>
    public class VehicleHistorySyncService
    {
        public const int BatchSize = 10;
        public const int RetryLimit = 3;
        private readonly System.Threading.SemaphoreSlim running = new System.Threading.SemaphoreSlim(1);
        private System.Threading.Timer timer;

        public static VehicleHistorySyncService Instance { get; } = new VehicleHistorySyncService();

        public bool IsEnterpriseCloudServerOnline { get; private set; }

        public void Start() => timer = timer ?? new System.Threading.Timer(async _ => await RunAsync(), null, TimeSpan.Zero, TimeSpan.FromMinutes(30));

        public async System.Threading.Tasks.Task<VehicleHistorySyncResult> RunAsync()
        {
            if (ServiceLocator.GetService<Services.ISettingsService>()?.IsSharingEnabled == false || !await running.WaitAsync(0))
                return null;
            try
            {
                var sync = new VehicleHistorySync(ServiceLocator.GetService<IVehicleHistoryLocalStorage>(), ServiceLocator.GetService<Cloud.IVehicleHistoryCloud>(), BatchSize, RetryLimit);
                var result = await new VehicleHistorySynchronizationSession(sync, ServiceLocator.GetService<ISyncFailuresReportingConfiguration>()).RunAsync();
                IsEnterpriseCloudServerOnline = result.SyncIsAbleToRun;
                return result;
            }
            finally
            {
                running.Release();
            }
        }
    }
}
