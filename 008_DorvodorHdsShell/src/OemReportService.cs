/*
 * Builds a DDEC report for each engine module and later embeds it in a vehicle health report or
 * copies it next to that report. GatherOemReportData must run first for a module because it
 * records the extracted file's path. WriteOemReportToVehicleHealthReport looks that path up and
 * does nothing when none was recorded. Initialize clears every recorded path.
 */
using Dorvodor.Hds.Shell.Entities.DdecReports;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

internal class OemReportService : IOemReportService
{
    /// <summary>
    /// Maps a module to its extracted report path; gathering the same module again replaces the
    /// entry.
    /// </summary>
    private Dictionary<IXvdsModule, string> _nameOverrides;

    private readonly IModuleService _moduleService;

    public OemReportService(IModuleService moduleService)
    {
        _moduleService = moduleService;
        _nameOverrides = new Dictionary<IXvdsModule, string>();
    }

    public void Initialize()
    {
        _nameOverrides = new Dictionary<IXvdsModule, string>();
    }

    /// <summary>
    /// Extracts the engine controller's DDEC report; the module's name stands for the file it was written to.
    /// </summary>
    public void GatherOemReportData(IXvdsModule module)
    {
        if (!Dorvodor.Hds.Shell.Properties.Settings.Default.CollectOemReportData || !_moduleService.IsEngine(module.Protocol, module.EcuId))
            return;

        using (var report = new DdecReport(module, _moduleService.GetTripDatapoints(module)))
        {
            // Each module gets its own temp subfolder named by its handle, e.g. handle 42 gives
            // ...\DdecReports\42.
            report.OutputDirectory = Path.Combine(Path.GetTempPath(), "DdecReports", module.Handle.ToString());
            report.ExtractData();
            _nameOverrides[module] = report.FullOutputPath;
        }
    }

    public void WriteOemReportToVehicleHealthReport(IXvdsModule module, string pathToHealthReport, bool appendOemReportToHealthReport)
    {
        if (!_nameOverrides.TryGetValue(module, out var oemReport))
            return;

        if (appendOemReportToHealthReport)
        {
            var healthReport = XDocument.Load(pathToHealthReport);
            // Nests the report's root under an OemReport element tagged with the module name, then
            // overwrites the health report in place.
            healthReport.Root.Add(new XElement("OemReport", new XAttribute("Module", module.Name), XDocument.Load(oemReport).Root));
            healthReport.Save(pathToHealthReport);
        }
        else
        {
            // For example, C:\r\health.xml with ShortName M1 gives C:\r\health_M1.csx, and any
            // existing file is overwritten.
            File.Copy(oemReport, Path.Combine(Path.GetDirectoryName(pathToHealthReport), Path.GetFileNameWithoutExtension(pathToHealthReport) + "_" + module.ShortName + ".csx"), true);
        }
    }
}
