/*
 * Coordinates health report uploads. A named mutex in the Global namespace acts as one lock across
 * processes and sessions. An AutoResetEvent signals that report generation has finished, and each
 * Set releases only one waiting thread.
 */
using Dorvodor.Hds.Shell.Services;
using System.Threading;

internal partial class VehicleHealthReportUploadLock : IVehicleSummaryReportUploadService
{
    private const string WaitForCompletionLogSource = "TelnezoVehicleSummaryReportUploadService.WaitForHealthReportGenerationCompletion()";
    private const string UploadMutexName = "Global\\VehicleHealthReportsUploadMutex";
    private readonly IVehicleSummaryReportService _vehicleSummaryReportService;
    private readonly ILogService _logService;
    private readonly AutoResetEvent _generationCompleted;
    /// <summary>
    /// Static, so every instance in the process shares the same mutex handle.
    /// </summary>
    private static Mutex _uploadMutex;
}
