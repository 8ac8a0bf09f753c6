using System;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services;

/// <summary>
/// Service that generates the vehicle summary report.
/// </summary>
class VehicleSummaryReportService : IVehicleSummaryReportService
{
    #region Attributes
    private readonly ILogService logService;

    private readonly IModuleService moduleService;

    private readonly IOemReportService oemReportService;

    private readonly ISettingsService settingsService;
    
    private readonly IXvdsClient xvdsClient;

    /// <summary>
    /// The running generation task; taskCancelSource cancels it and taskCompleteSignal tells when
    /// it has finished.
    /// </summary>
    private Task task;

    private CancellationTokenSource taskCancelSource;

    private ManualResetEvent taskCompleteSignal;

    private bool vinEntered;

    /// <summary>
    /// Guards report generation so only one run touches the shared report state at a time.
    /// </summary>
    private object healthReportLocker;

    private EventHandler<string> healthReportGenerated;

    /// <summary>
    /// Raised when generation of the healthReport starts.
    /// </summary>
    private EventHandler healthReportGenerationStarted;

    /// <summary>
    /// Read through ReportName; only this class sets it.
    /// </summary>
    private string healthReport;
    #endregion

    #region Constructors
    public VehicleSummaryReportService(ILogService logService, IModuleService moduleService, IOemReportService oemReportService, ISettingsService settingsService, IXvdsClient xvdsClient)
    {
        this.logService = logService;
        this.moduleService = moduleService;
        this.oemReportService = oemReportService;
        this.settingsService = settingsService;
        this.xvdsClient = xvdsClient;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Lets callers mark when every module has initialized, a condition for report content.
    /// </summary>
    public bool AllModulesInitialized { get; set; }

    public bool VinEntered
    {
        get
        {
            return vinEntered;
        }
        set
        {
            vinEntered = value;
        }
    }

    public string ReportName
    {
        get
        {
            return healthReport;
        }
        private set
        {
            healthReport = value;
        }
    }
    #endregion

    #region Events
    public event EventHandler<string> HealthReportGenerated
    {
        add
        {
            healthReportGenerated += value;
        }

        remove
        {
            healthReportGenerated -= value;
        }
    }

    public event EventHandler HealthReportGenerationStarted
    {
        add
        {
            healthReportGenerationStarted += value;
        }

        remove
        {
            healthReportGenerationStarted -= value;
        }
    }
    #endregion
}
