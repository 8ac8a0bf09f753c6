using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Writes the failures of sync runs to a report file, one dated line each.
    /// </summary>
    public class SyncFailuresFileWriter : IReadFailuresWriter, ISyncRunFailureWriter, ISyncRunUnexpectedExceptionWriter
    {
        private readonly string reportFile;

        public SyncFailuresFileWriter(string reportFile)
        {
            this.reportFile = reportFile;
        }

        public void Write(List<VehicleHistorySessionReadFailure> failures) =>
            Append(failures.Select(f => "session " + f.Summary.SessionId + " (" + f.Summary.Filename + "): " + f.Type + ": " + f.Exception.Message));

        public void Write(VehicleHistorySyncRunFailure failure) => Append(new[] { "sync run failed: " + failure.Message });

        public void Write(UnexpectedExceptionFailure failure) => Append(new[] { "sync run failed unexpectedly: " + failure.UnexpectedException });

        private void Append(IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(reportFile));
            File.AppendAllLines(reportFile, lines.Select(l => DateTime.Now.ToString("s") + " " + l));
        }
    }

    /// <summary>
    /// Runs the vehicle-history cloud sync in the background, every half hour from Start, one run at a time, and
    /// tells whether the cloud answered the last run.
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
            if (!await running.WaitAsync(0))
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
