using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;
using Xunit;

namespace Dorvodor.VehicleHistory.Data.Tests
{
    public class VehicleHistoryStorageTests : IDisposable
    {
        const string Vin = "1M8GDM9AXKP042788";
        readonly string root = Path.Combine(Path.GetTempPath(), "vh-" + Guid.NewGuid());
        readonly VehicleHistoryPaths paths;
        readonly VehicleHistoryStorage storage;

        public VehicleHistoryStorageTests()
        {
            paths = new VehicleHistoryPaths
            {
                IndexFileName = "ActivityLogIndexFile.xml",
                SessionFiles = Path.Combine(root, "sessions"),
                VehicleReports = Path.Combine(root, "reports"),
                VehicleRecordings = Path.Combine(root, "recordings"),
            };
            Directory.CreateDirectory(paths.VehicleReports);
            Directory.CreateDirectory(paths.VehicleRecordings);
            storage = new VehicleHistoryStorage(paths);
        }

        public void Dispose() => Directory.Delete(root, true);

        static List<VehicleHistoryComponent> Engine(params VehicleHistoryFault[] faults) =>
            new List<VehicleHistoryComponent> { new VehicleHistoryComponent("Engine") { SourceAddress = 0, Protocol = "J1939", Channel = 1, Faults = faults.ToList() } };

        static VehicleHistoryFault Fault(string id, bool active) =>
            new VehicleHistoryFault { Id = id, IdType = "SPN", Description = "Oil pressure", Fmi = "1", FmiDescription = "Low", Count = "1", State = "Active", IsActive = active };

        string Create(string vin = Vin, string unit = "U1")
        {
            storage.CreateSession(vin, unit, "HDS", Engine());
            return storage.VehicleHistorySessionSummaries.Last().SessionId;
        }

        [Fact]
        public void CreateSessionWritesFileAndIndex()
        {
            var id = Create();
            var summary = storage.VehicleHistorySessionSummaries.Single();
            Assert.Equal(Vin, summary.Vin);
            Assert.Equal("Engine", summary.ComponentsSummaries.Single().Description);
            Assert.True(File.Exists(summary.Filename));
            Assert.Equal(id, storage.GetCurrentSession().SessionId);
        }

        [Fact]
        public void AppendsEveryKindOfEntryAndReadsItBack()
        {
            Create();
            storage.AddDetectedComponents(Engine());
            storage.AddScannedComponents(Engine());
            storage.AddScannedFaults(Engine(Fault("100", false), Fault("110", true)));
            storage.AddReceivedFaults(Engine(Fault("100", true)));
            storage.AddClearFaults(Engine(Fault("100", false)));
            var trip = Engine();
            trip[0].Datapoints.Add(new VehicleHistoryDatapoint { Description = "Distance", EnglishValue = "10", EnglishUnits = "mi", MetricValue = "16", MetricUnits = "km" });
            storage.AddLifeTripData(trip);
            storage.AddLogNote("Brakes checked");
            storage.AddTestResult(new VehicleHistoryTestResult("Cylinder cutout", "Passed")
                { Recording = new VehicleHistoryRecording("cutout.rec", TimeSpan.FromSeconds(65)), Report = new VehicleHistoryReport("cutout.pdf") });
            storage.AddChangeParameter(new VehicleHistoryChangeParameter { Description = "Idle shutdown", EnglishOldValue = "5", EnglishNewValue = "10", EnglishUnits = "min" });
            storage.AddStartRecording();
            storage.AddStopRecording("trip.rec", TimeSpan.FromMinutes(62));
            storage.AddFullReportData("full.pdf");

            var entries = storage.GetSession(storage.VehicleHistorySessionSummaries.Single().Filename).Entries;
            Assert.Equal(new[] { typeof(VehicleHistoryDetectedComponentsEntry), typeof(VehicleHistoryScannedComponentsEntry),
                typeof(VehicleHistoryReceivedFaultsEntry), typeof(VehicleHistoryClearFaultsEntry), typeof(VehicleHistoryLifeTripDataEntry),
                typeof(VehicleHistoryLogNoteEntry), typeof(VehicleHistoryTestResultEntry), typeof(VehicleHistoryChangeParameterEntry),
                typeof(VehicleHistoryStartRecordingEntry), typeof(VehicleHistoryStopRecordingEntry), typeof(VehicleHistoryFullReportEntry) },
                entries.Select(e => e.GetType()));
            Assert.Equal(new[] { "110", "100" }, ((VehicleHistoryScannedComponentsEntry)entries[1]).ModuleFaults[0].Faults.Select(f => f.Id));
            Assert.Equal("16", ((VehicleHistoryLifeTripDataEntry)entries[4]).TripData[0].Datapoints[0].MetricValue);
            Assert.Equal("Brakes checked", ((VehicleHistoryLogNoteEntry)entries[5]).LogNote);
            Assert.Equal(TimeSpan.FromSeconds(65), ((VehicleHistoryTestResultEntry)entries[6]).TestResult.Recording.Duration);
            Assert.Equal("10", ((VehicleHistoryChangeParameterEntry)entries[7]).ChangeParameter.EnglishNewValue);
            Assert.Equal(TimeSpan.FromMinutes(62), ((VehicleHistoryStopRecordingEntry)entries[9]).Recording.Duration);
            Assert.Equal("full.pdf", ((VehicleHistoryFullReportEntry)entries[10]).Report.FileName);

            var summary = storage.VehicleHistorySessionSummaries.Single();
            Assert.Equal((1, 2, 2), (summary.LogNoteCount, summary.RecordingCount, summary.ReportCount));
        }

        [Fact]
        public void LogNoteWithAmpersandAndLessThanReadsBackAsTheSameText()
        {
            Create();
            storage.AddLogNote("Oil & filter, pressure <30 psi");

            var note = storage.GetSession(storage.VehicleHistorySessionSummaries.Single().Filename).Entries.OfType<VehicleHistoryLogNoteEntry>().Single();
            Assert.Equal("Oil & filter, pressure <30 psi", note.LogNote);
        }

        [Fact]
        public void RebuildsIndexFromSessionFiles()
        {
            Create();
            storage.AddScannedComponents(Engine());
            storage.AddLogNote("one");
            storage.AddFullReportData("full.pdf");
            Create("2FUJGLDR0CLBP8834", "U2");
            File.WriteAllText(storage.GetActivityLogIndexFilePath(), "<broken");

            var corrupt = Assert.Throws<VehicleHistoryException>(() => storage.LoadSummaries());
            Assert.Equal(VehicleHistoryErrorCode.IndexFileCorrupt, corrupt.ErrorCode);
            Assert.False(string.IsNullOrEmpty(corrupt.Message));

            storage.RebuildIndexFile();
            storage.LoadSummaries();
            var first = storage.VehicleHistorySessionSummaries.Single(s => s.Vin == Vin);
            Assert.Equal((1, 1, "Engine"), (first.LogNoteCount, first.ReportCount, first.ComponentsSummaries.Single().Description));
            Assert.Equal(2, storage.VehicleHistorySessionSummaries.Count);
        }

        [Fact]
        public void DeletesBySessionVinAndUnitNumber()
        {
            var first = Create();
            storage.AddFullReportData("full.pdf");
            var report = Path.Combine(paths.VehicleReports, "full.pdf");
            File.WriteAllText(report, "pdf");
            Create();
            Create("2FUJGLDR0CLBP8834", "U2");
            Create("3AKJGLDR0CLBP8834", "U3");

            storage.DeleteSession(first, out var errors);
            Assert.Empty(errors);
            Assert.False(File.Exists(report));
            storage.DeleteAllSessionsByVin(Vin, out errors);
            storage.DeleteAllSessionsByUnitNumber("U2", out errors);
            storage.LoadSummaries();
            Assert.Equal("U3", storage.VehicleHistorySessionSummaries.Single().UnitNumber);
            Assert.Single(Directory.GetFiles(paths.SessionFiles, "*-*.xml"));

            storage.DeleteSession(null, out errors);
            Assert.Single(errors);
        }

        [Fact]
        public void DeletingByUnitNumberInTheVinLayoutRemovesEachSessionsFiles()
        {
            var byVin = new VehicleHistoryStorage(paths, true);
            byVin.CreateSession(Vin, "U1", "HDS", Engine());
            byVin.AddFullReportData("full.pdf");
            var report = Path.Combine(paths.VehicleReports, byVin.GetVinAsSafeDirectoryName(Vin), "full.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(report));
            File.WriteAllText(report, "pdf");
            byVin.CreateSession("2FUJGLDR0CLBP8834", "U1", "HDS", Engine());
            var sessionFiles = byVin.VehicleHistorySessionSummaries.Select(s => s.Filename).ToList();

            byVin.DeleteAllSessionsByUnitNumber("U1", out var errors);

            Assert.Empty(errors);
            Assert.False(File.Exists(report));
            Assert.DoesNotContain(sessionFiles, File.Exists);
        }

        [Fact]
        public void MarkedSessionsAreHiddenUntilRebuild()
        {
            var corrupt = Create();
            var failed = Create();
            Create();
            storage.MarkCorrupt(corrupt);
            storage.MarkReadFailed(failed);
            storage.LoadSummaries();
            Assert.Single(storage.VehicleHistorySessionSummaries);
            storage.RebuildIndexFile();
            storage.LoadSummaries();
            Assert.Equal(3, storage.VehicleHistorySessionSummaries.Count);
        }
    }
}
