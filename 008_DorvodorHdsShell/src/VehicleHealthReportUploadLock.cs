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

    public VehicleHealthReportUploadLock(IVehicleSummaryReportService vehicleSummaryReportService, ILogService logService)
    {
        _vehicleSummaryReportService = vehicleSummaryReportService;
        _logService = logService;
        _generationCompleted = new AutoResetEvent(false);
        _vehicleSummaryReportService.HealthReportGenerationStarted += (s, e) => _generationCompleted.Reset();
        _vehicleSummaryReportService.HealthReportGenerated += (s, e) => _generationCompleted.Set();
    }

    /// <summary>
    /// The lock across processes; taken around each upload.
    /// </summary>
    public Mutex UploadMutex
    {
        get
        {
            Start();
            return _uploadMutex;
        }
    }

    public void Start()
    {
        if (_uploadMutex == null)
            _uploadMutex = new Mutex(false, UploadMutexName);
    }

    /// <summary>
    /// Waits until a health report generation has finished; false when the time ran out.
    /// </summary>
    public bool WaitForHealthReportGenerationCompletion(int millisecondsTimeout)
    {
        var completed = _generationCompleted.WaitOne(millisecondsTimeout);
        if (!completed)
            _logService.WriteLine("{0}: no health report was finished within {1} ms", WaitForCompletionLogSource, millisecondsTimeout);
        return completed;
    }
}
