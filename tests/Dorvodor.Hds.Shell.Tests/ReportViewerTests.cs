using System;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The report viewer's view model on the engine stand-in (stubs/GuiApi): its modules, data sources, layouts and CSV.
    /// </summary>
    [Collection("Shell")]
    public class ReportViewerTests : EngineTests
    {
        private ReportViewModel ConnectedReport()
        {
            ConnectEngine();
            return new ReportViewModel();
        }

        [Fact]
        public void ReportOfTheConnectedVehicleFollowsTheModuleChoiceAndCsvMode()
        {
            var report = ConnectedReport();
            Assert.NotEmpty(report.Modules);
            report.LoadWindowCommand.Execute(null);
            Assert.Equal("Dorvodor.Hds.Shell.Reports.DiagnosticReport.rdlc", report.ReportEmbeddedResource);
            Assert.Equal(report.Modules.Count, ((System.Collections.Generic.List<ReportXvdsModule>)report.ReportDataSourceModules.Value).Count);

            report.CsvModeOn = true;
            report.IncludeCalibrationsInReport = true;
            report.UpdateReportCommand.Execute(null);
            Assert.Equal("Dorvodor.Hds.Shell.Reports.DiagnosticReport.Csv.rdlc", report.ReportEmbeddedResource);
            Assert.Equal("Calibration", report.Parameters.Single(p => p.Name == FormatCommonMessages.ReportFilterWhereUsed).Values.Single());

            foreach (var module in report.Modules) module.Selected = false;
            report.UpdateReportCommand.Execute(null);
            Assert.Equal("Dorvodor.Hds.Shell.Reports.HdsReportNoData.rdlc", report.ReportEmbeddedResource);
            report.IncludeAllDataInReport = true;
            report.LoadWindowCommand.Execute(null);
            Assert.Equal("Dorvodor.Hds.Shell.Reports.DiagnosticReport.Csv.rdlc", report.ReportEmbeddedResource);
        }

        [Fact]
        public void ReportWithoutFaultsKeepsTheChosenCalibrations()
        {
            var report = new ReportViewModel { IncludeCalibrationsInReport = true }; // no vehicle: no faults
            report.UpdateReportCommand.Execute(null);
            Assert.Equal("None;None;false~Calibration;False~", report.Parameters.Single(p => p.Name == FormatCommonMessages.ReportFilterSql).Values.Single());
        }

        [Fact]
        public void SavingAsCsvWritesEachModulesDatapointRows()
        {
            var report = ConnectedReport();
            string engine = ServiceLocator.GetService<IModuleService>().GetEngineModule().Name;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            report.WriteCsv(path);

            var lines = File.ReadAllLines(path);
            Assert.True(report.CsvModeOn);
            Assert.Contains(lines, l => l.StartsWith(engine + ",Low Idle Speed,"));
            Assert.All(lines, l => Assert.Contains(l.Split(',')[0], client.Modules.Select(m => m.Name)));
            File.Delete(path);
        }
    }
}
