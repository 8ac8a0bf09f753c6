using System;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Repositories;
using Dorvodor.Hds.Shell.Services;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// Activity log, unit numbers, sharing and cloud sync of the vehicle history as the container joins them.
    /// </summary>
    [Collection("Shell")]
    public class VehicleHistoryTests
    {
        static VehicleHistoryTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void ActivityLogKeepsNotesRecordingsAndDeletesSessions()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            log.CreateActivityLogForCurrentSession();
            log.AddLogNote("brakes checked");
            log.AddStartRecording();
            log.AddStopRecording("trip.rec", TimeSpan.FromSeconds(75));
            log.CurrentSessionLogNotes[0].LogContent = "brakes replaced";
            log.CurrentSessionLogNotes[0].Edited = true;
            log.UpdateCurrentSessionLogNotes();
            log.Initialize();
            var session = log.VehicleHistoryModels.Last();
            var activity = log.GetActivityLogForSession(session.Session);
            Assert.Equal("brakes replaced", activity.LogEntries.Single(e => e.ActivityLogType == ActivityLogType.LogNote).LogNote);
            var stop = activity.LogEntries.Single(e => e.ActivityLogType == ActivityLogType.StopRecording);
            Assert.Equal("trip.rec", stop.RecordingFileName);
            Assert.Equal("00:01:15", stop.RecordingDuration);
            log.DeleteActivityLog(session);
            Assert.Null(log.GetActivityLogForSession(session.Session));
        }

        [Fact]
        public void UnitNumbersAreKeptPerVinAndChecked()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
            var service = new TelnezoUnitNumberService(null, new UnitNumberRepository(file, new byte[] { 7, 9 }));
            service.SetUnitNumber("1M8GDM9AXKP042788", "TRK-12");
            Assert.Equal("TRK-12", new UnitNumberRepository(file, new byte[] { 7, 9 }).GetUnitNumber("1M8GDM9AXKP042788"));
            Assert.DoesNotContain("TRK-12", File.ReadAllText(file));
            Assert.Null(service.GetUnitNumber("other"));
            Assert.Equal(UnitNumberStatus.Valid, service.GetStatus("TRK 12"));
            Assert.Equal(UnitNumberStatus.Empty, service.GetStatus(" "));
            Assert.Equal(UnitNumberStatus.TooLong, service.GetStatus(new string('A', 21)));
            Assert.Equal(UnitNumberStatus.InvalidCharacters, service.GetStatus("TRK#12"));
        }
    }
}
