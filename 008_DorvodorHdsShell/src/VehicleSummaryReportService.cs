/*
 * Builds the vehicle summary (health) report as an XML file once all modules are initialized and a
 * VIN has been entered. Initialize cancels any running generation and starts a background task
 * that polls both caller-set flags every 100 ms. When both are true, the task collects each
 * module's vehicle info, trip data and fault codes, and serializes the report under ReportsFolder.
 * It then lets the OEM report service add its part and raises HealthReportGenerated with the file
 * path. WaitForCompletion blocks on a per-generation signal that is set however the task ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Entities;
using HealthReportDeserializerRoot = Dorvodor.Hds.Shell.Entities.HealthReportDeserializer.HealthReportDeserializerRoot;
using TruckInfoNode = Dorvodor.Hds.Shell.Entities.HealthReportDeserializer.TruckInfoNode;
using System.Threading.Tasks;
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

    private Task task;

    private CancellationTokenSource taskCancelSource;

    private ManualResetEvent taskCompleteSignal;

    private bool vinEntered;

    private object healthReportLocker;

    private EventHandler<string> healthReportGenerated;

    /// <summary>
    /// Raised when generation of the healthReport starts.
    /// </summary>
    private EventHandler healthReportGenerationStarted;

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

    #region Methods
    /// <summary>
    /// The folder the health reports are written to and uploaded from.
    /// </summary>
    public static string ReportsFolder => Path.Combine(Paths.CommonApplicationData, "VehicleSummaryReports");

    /// <summary>
    /// Starts a new generation (cancelling the one running): it waits until every module has initialized and a VIN
    /// was entered, then writes the report.
    /// </summary>
    public void Initialize()
    {
        // Created on the first call; the task locks it too, and this order guarantees it exists
        // before any task starts.
        healthReportLocker = healthReportLocker ?? new object();
        lock (healthReportLocker)
        {
            // The previous task sees the cancelled token at its next 100 ms poll and returns
            // without writing.
            taskCancelSource?.Cancel();
            taskCancelSource = new CancellationTokenSource();
            // Each generation gets its own signal; WaitForCompletion waits on the newest, and an
            // older task sets only the signal it captured.
            taskCompleteSignal = new ManualResetEvent(false);
            // Both flags are reset, so the new generation waits for fresh notifications from
            // callers.
            AllModulesInitialized = false;
            VinEntered = false;
            // Token and signal are captured in locals so the task keeps this generation's pair
            // after a later Initialize replaces the fields.
            var token = taskCancelSource.Token;
            var signal = taskCompleteSignal;
            task = Task.Run(() => GenerateHealthReport(token, signal));
        }
    }

    public void WaitForCompletion()
    {
        taskCompleteSignal?.WaitOne();
    }

    private void GenerateHealthReport(CancellationToken token, ManualResetEvent signal)
    {
        try
        {
            while (!(AllModulesInitialized && VinEntered))
            {
                // Returns true once cancellation is requested, ending the task early; the finally
                // block still sets the signal.
                if (token.WaitHandle.WaitOne(100))
                    return;
            }

            // Initialize cancels only while holding this lock, so a generation that gets in here
            // finishes. The cancellation checks below fire only if cancellation came between the
            // poll and this point.
            lock (healthReportLocker)
            {
                healthReportGenerationStarted?.Invoke(this, EventArgs.Empty);
                // The OEM service is reset before any module data is gathered into it.
                oemReportService.Initialize();
                var vin = moduleService.Vin;
                // PlatformId is fixed to "0", the platform version comes from this assembly's
                // version, and the tool id is the machine name.
                var report = new HealthReportDeserializerRoot
                {
                    User = new UserInfoNode { DealerAccount = settingsService?.CompanyAccountNumber, DealerLocation = settingsService?.CompanyLocationCode, ToolId = Environment.MachineName, PlatformId = "0", PlatformVersion = typeof(VehicleSummaryReportService).Assembly.GetName().Version.ToString() },
                    Truck = new TruckInfoNode { Vins = new VinsNode { Vins = new List<VinNode> { new VinNode { Name = "VIN", Value = vin } } }, UnitNumber = moduleService.UnitNumber },
                    UnitNumber = moduleService.UnitNumber,
                    Modules = new List<ModuleNode>()
                };
                // ToList takes a snapshot, so the loop is not affected by changes to the client's
                // module list.
                foreach (var module in xvdsClient.Modules.ToList())
                {
                    token.ThrowIfCancellationRequested();
                    report.Modules.Add(CreateModuleNode(module));
                    oemReportService.GatherOemReportData(module);
                }

                Directory.CreateDirectory(ReportsFolder);
                // The file name is "<VIN>_yyyyMMdd_HHmmss.xml" in local time; a null VIN leaves a
                // leading underscore.
                var path = Path.Combine(ReportsFolder, string.Format("{0}_{1:yyyyMMdd_HHmmss}.xml", vin, DateTime.Now));
                using (var writer = new StreamWriter(path))
                {
                    new XmlSerializer(typeof(HealthReportDeserializerRoot)).Serialize(writer, report);
                }

                // Runs only after the XML file exists, because the OEM part is written into that
                // same path.
                foreach (var module in xvdsClient.Modules.ToList())
                {
                    oemReportService.WriteOemReportToVehicleHealthReport(module, path, true);
                }

                ReportName = path;
            }

            // Raised outside the lock, after ReportName holds the new path.
            healthReportGenerated?.Invoke(this, ReportName);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            logService.WriteError(Strings.HealthReportFailedToGenerate, ex);
        }
        finally
        {
            // Set on every exit, including cancellation caught by the empty handler, which raises
            // no event and logs nothing, so WaitForCompletion cannot hang on this generation.
            signal.Set();
        }
    }

    /// <summary>
    /// One module's section: its vehicle information (with the engine's own health report values), its data and its
    /// fault codes.
    /// </summary>
    private ModuleNode CreateModuleNode(IXvdsModule module)
    {
        // Attributes and descriptions are refreshed before the value is read; a null value is
        // written as an empty string.
        Func<IXvdsDatapoint, IXvdsDatapoint> read = d => { d.UpdateAttributes(DatapointAttributes.All); d.UpdateDescriptions(); return d; };
        Func<IXvdsDatapoint, DatumNode> datum = d => new DatumNode { UDI = d.Udi.ToString(), Description = d.LongDescription, Value = d.Value ?? string.Empty, Units = d.Units };
        var vehicleInfo = moduleService.GetVehicleInfoDatapoints(module).Select(read).Select(datum).ToList();
        // Only the engine module, matched by reference to GetEngineModule, also runs the engine
        // health-report command.
        if (module == moduleService.GetEngineModule())
        {
            var engineReport = new StringBuilder(1024);
            if (module.RunVehicleAppCommand(VehicleAppCommand.GenerateVehicleHealthReport, engineReport) == XvdsResult.Success)
            {
                // Parses "Key=Value" pairs separated by ';', splitting at the first '=' only.
                // Example: "Hours=1200;Miles=;" gives Hours/1200 and Miles/empty, with the empty
                // trailing segment dropped.
                vehicleInfo.AddRange(engineReport.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split(new[] { '=' }, 2)).Select(pair => new DatumNode { Description = pair[0], Value = pair.Length > 1 ? pair[1] : string.Empty, Units = string.Empty }));
            }
        }

        // ToList makes a new list, so the rows added below go into Data only, while the Vehicle
        // node keeps the vehicleInfo list.
        var data = vehicleInfo.Concat(moduleService.GetTripDatapoints(module).Select(read).Select(datum)).ToList();
        // Every module gets Serial Number and Unit Number rows; a missing Unit Number takes the
        // service's unit number, or empty.
        if (!data.Any(d => d.Description == "Serial Number"))
            data.Add(new DatumNode { Description = "Serial Number", Value = string.Empty, Units = string.Empty });
        if (!data.Any(d => d.Description == "Unit Number"))
            data.Add(new DatumNode { Description = "Unit Number", Value = moduleService.UnitNumber ?? string.Empty, Units = string.Empty });

        // The source address is the module's EcuId as text, and each fault's status is written as
        // "Active" or "Inactive".
        return new ModuleNode
        {
            Name = module.Name,
            SourceAddress = module.EcuId.ToString(),
            Protocol = module.Protocol.ToString(),
            Vehicle = new VehicleInfoNode { Datums = vehicleInfo },
            Data = new DataNode { Datums = data },
            DTCs = new DTCsNode
            {
                DTCs = module.FaultCodes.Select(f => new DTCNode
                {
                    ID = f.Id.Value, DtcDescription = f.Description, FMI = f.Fmi.Value, FmiDescription = f.FmiDescription.Value, FTB = f.Ftb.Value, FtbDescription = f.FtbDescription.Value,
                    Status = f.IsActive ? "Active" : "Inactive", Occurrences = f.Occurrences.Value, ModuleAddress = module.EcuId.ToString()
                }).ToList()
            }
        };
    }
    #endregion
}
