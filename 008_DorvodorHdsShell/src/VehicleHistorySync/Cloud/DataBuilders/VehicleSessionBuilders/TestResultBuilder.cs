/*
 * Fills a cloud session DTO's test-result list from the session being synced, one
 * TestResultEntryDto per local test-result entry. The two descriptions are copied from the entry.
 * The recording and report are passed, with the entry id and a file type, to the sync object's
 * Recording and Report methods, which produce the DTO's file fields.
 */
using System.Linq;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.VehicleHistory.Data.Entries;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud.DataBuilders.VehicleSessionBuilders
{
    public class TestResultBuilder : IVehicleSessionItemConstructor
    {
        private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

        public TestResultBuilder(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

        /// <summary>
        /// A test result's recording and report files are noted under the file types, to be told apart in the cloud.
        /// </summary>
        public void ConstructItemsOn(VehicleSessionDto session) =>
            session.TestResultEntries = _vehicleHistorySessionSync.Entries<VehicleHistoryTestResultEntry>().Select(e => new TestResultEntryDto
            {
                ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate,
                TestDescription = e.TestResult?.TestDescription, ResultDescription = e.TestResult?.ResultDescription,
                RecordingFile = _vehicleHistorySessionSync.Recording(e.EntryId, typeof(RecordingFile), e.TestResult?.Recording),
                ReportFile = _vehicleHistorySessionSync.Report(e.EntryId, typeof(ReportFile), e.TestResult?.Report)
            }).ToList();
    }
}
