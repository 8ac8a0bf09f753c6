/*
 * Uploads vehicle summary reports through the summary service wrapper, using settings and logging.
 * The _isUploading flag records whether an upload is under way.
 */
using Dorvodor.Hds.Shell.Services;

internal partial class VehicleSummaryReportUploader : IVehicleSummaryReportUploadService
{
    private readonly IVehicleSummaryReportService _vehicleSummaryReportService;
    private readonly IVehicleSummaryServiceWrapper _vehicleSummaryServiceWrapper;
    private readonly ILogService _logService;
    private readonly ISettingsService _settingsService;
    private bool _isUploading;
}
