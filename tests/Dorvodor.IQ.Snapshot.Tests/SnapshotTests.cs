using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dorvodor.IQ.Snapshot;
using Xunit;

public class SnapshotTests
{
    private readonly SnapshotModule engine = new SnapshotModule(1, 1050, 0, "Engine", "ENG", "DDEC", "J1939");
    private readonly SnapshotParameterDetail speed, mode;

    public SnapshotTests()
    {
        var category = new SnapshotCategory(engine, 7, "Engine data");
        engine.Categories.Add(category.Id, category);
        speed = new SnapshotParameterDetail(engine, 10) { Description = "Engine speed", EnglishUnits = "rpm", MetricUnits = "rpm" };
        mode = new SnapshotParameterDetail(engine, 11) { Description = "Mode" };
        mode.Enumerations.Add(new SnapshotParameterEnumeration(0, "Off"));
        mode.Enumerations.Add(new SnapshotParameterEnumeration(1, "Regen"));
        foreach (var detail in new[] { speed, mode })
        {
            detail.Categories.Add(category);
            engine.ParameterDetails.Add(detail.Id, detail);
        }
    }

    private static string NewFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".snp");

    private SnapshotParameter Speed(int timestamp, string value) => new SnapshotParameter(speed, timestamp) { EnglishValue = value, MetricValue = value };

    private SnapshotRecorder NewRecorder(string path)
    {
        var recorder = new SnapshotRecorder { RecordingName = path, Header = new SnapshotHeader("Session 1", "1M1AW07Y1GM000001") };
        recorder.Modules.Add(engine);
        return recorder;
    }

    private string RecordSession()
    {
        string path = NewFile();
        using (var recorder = NewRecorder(path))
        {
            recorder.Start();
            recorder.RecordParameter(Speed(0, "600"));
            recorder.RecordParameter(new SnapshotParameter(mode, 10) { EnglishValue = "Regen" });
            recorder.RecordFault(new SnapshotFault(20, "Low oil pressure") { Module = engine, Id = "100", IdType = "SPN", Fmi = "1", IsActive = true, AssociatedParameters = { speed } });
            recorder.RecordBookmark(new SnapshotBookmark(30, "Stall"));
            recorder.RecordParameter(Speed(40, "650"));
        }
        return path;
    }

    [Fact]
    public void RecordsASessionWithPreTriggerAndSave()
    {
        string path = NewFile(), saved = NewFile();
        var recorder = NewRecorder(path);
        var events = new List<string>();
        recorder.RecordingStarted += (s, e) => events.Add("started " + e.Reason);
        recorder.RecordingStopped += (s, e) => events.Add("stopped " + e.Reason);
        recorder.PreTriggerDuration = 100;

        recorder.Start(SnapshotRecordingStartedReason.PreTrigger);
        foreach (int t in new[] { 0, 150, 200 })
        {
            recorder.RecordParameter(Speed(t, "700"));
        }
        recorder.Save(saved);
        recorder.Start(SnapshotRecordingStartedReason.User);
        Assert.True(recorder.IsRecording);
        recorder.RecordParameter(Speed(300, "800"));
        recorder.RecordFault(new SnapshotFault(310, "Fault") { Module = engine });
        recorder.RecordBookmark(new SnapshotBookmark(320, "Mark"));
        recorder.Stop(SnapshotRecordingStoppedReason.User);

        Assert.False(recorder.IsRecording);
        Assert.Equal(new[] { "started PreTrigger", "started User", "stopped User" }, events);
        var reader = new SnapshotReader();
        reader.Load(saved);
        Assert.Equal(new[] { 150, 200 }, reader.Parameters.Select(p => p.Timestamp));
        Assert.Equal("Engine data", reader.Modules[0].Categories[7].Description);
        reader.Load(path);
        Assert.Equal(new[] { 150, 200, 300 }, reader.Parameters.Select(p => p.Timestamp));
        Assert.Single(reader.Faults);
        Assert.Single(reader.Bookmarks);
        Assert.Throws<SnapshotException>(() => recorder.RecordBookmark(new SnapshotBookmark(400)));
    }

    [Fact]
    public void RecordingStopsAtItsMaximumLengthAndSize()
    {
        var reason = SnapshotRecordingStoppedReason.User;
        var stopped = new ManualResetEventSlim();
        var byLength = NewRecorder(NewFile());
        byLength.MaxRecordingLength = 150;
        byLength.RecordingStopped += (s, e) => { reason = e.Reason; stopped.Set(); };
        byLength.Start();
        Assert.True(stopped.Wait(5000));
        Assert.Equal(SnapshotRecordingStoppedReason.ReachedMaximumRecordingLength, reason);

        var bySize = NewRecorder(NewFile());
        bySize.MaxRecordingSize = 8192;
        bySize.RecordingStopped += (s, e) => reason = e.Reason;
        bySize.Start();
        for (int t = 0; bySize.IsRecording && t < 100000; t++)
        {
            bySize.RecordParameter(Speed(t, "1000"));
        }
        Assert.False(bySize.IsRecording);
        Assert.Equal(SnapshotRecordingStoppedReason.ReachedMaximumRecordingSize, reason);
    }

    [Fact]
    public void MaximumLengthWaitsForACallerHoldingTheRecorder()
    {
        var reasons = new List<SnapshotRecordingStoppedReason>();
        var recorder = NewRecorder(NewFile());
        recorder.MaxRecordingLength = 50;
        recorder.RecordingStopped += (s, e) => reasons.Add(e.Reason);
        recorder.Start();
        lock (recorder) // as the shell records and stops
        {
            Thread.Sleep(300);
            recorder.RecordParameter(Speed(0, "600"));
            recorder.Stop();
        }
        Assert.Equal(SnapshotRecordingStoppedReason.User, Assert.Single(reasons));
    }

    [Fact]
    public void WritesAndReadsASnapshotFile()
    {
        var reader = new SnapshotReader();
        reader.Load(RecordSession());

        Assert.Equal(("Session 1", "1M1AW07Y1GM000001", 1), (reader.Header.SessionName, reader.Header.Vin, reader.Header.Version));
        SnapshotModule module = reader.Modules.Single();
        Assert.Equal((1050, "Engine", "ENG", "DDEC", "J1939"), (module.ModuleId, module.Name, module.ShortName, module.ApplicationName, module.Protocol));
        Assert.Equal(new[] { "Engine speed", "Mode" }, module.Categories[7].Datapoints.Select(d => d.Description));
        Assert.Equal("rpm", module.ParameterDetails[10].EnglishUnits);
        Assert.Equal(new[] { "Off", "Regen" }, module.ParameterDetails[11].Enumerations.Select(e => e.Description));

        Assert.Equal(new[] { "600", "1", "650" }, reader.Parameters.Select(p => p.EnglishValue));
        Assert.Equal("Regen", reader.GetEnumerationDescription(reader.Parameters[1]));
        SnapshotFault fault = reader.Faults.Single();
        Assert.Equal((20, "Low oil pressure", "SPN", "100", "1", true), (fault.Timestamp, fault.Description, fault.IdType, fault.Id, fault.Fmi, fault.IsActive));
        Assert.Same(module.ParameterDetails[10], fault.AssociatedParameters.Single());
        Assert.Equal("Stall", reader.Bookmarks.Single().Description);
    }

    [Fact]
    public void ARecordingOfFaultsAloneStartsAndEndsWithItsFaults()
    {
        string path = NewFile();
        using (var recorder = NewRecorder(path))
        {
            recorder.Start();
            recorder.RecordFault(new SnapshotFault(4, "Low oil pressure") { Module = engine });
            recorder.RecordFault(new SnapshotFault(9, "Overspeed") { Module = engine });
        }
        var reader = new SnapshotReader();
        reader.Load(path);
        Assert.Equal((4, 5), (reader.StartTimestamp, reader.RecordingLength));
    }

    [Fact]
    public void PlaysBackEventsInTimeOrder()
    {
        var events = new List<string>();
        var states = new List<SnapshotPlayerState>();
        using (var player = new SnapshotPlayer(RecordSession()))
        {
            var done = new ManualResetEventSlim();
            player.SnapshotParameterReceived += (s, e) => events.Add(e.Parameter.Timestamp + " parameter");
            player.SnapshotFaultReceived += (s, e) => events.Add(e.Fault.Timestamp + " fault");
            player.SnapshotBookmarkReceived += (s, e) => events.Add(e.Bookmark.Timestamp + " bookmark");
            player.PlaybackStateChanged += (s, e) =>
            {
                states.Add(player.PlaybackState);
                if (player.PlaybackState == SnapshotPlayerState.Stopped) done.Set();
            };
            player.Start();
            Assert.True(done.Wait(5000));
            Assert.True(player.EndOfRecording);
        }
        Assert.Equal(new[] { "0 parameter", "10 parameter", "20 fault", "30 bookmark", "40 parameter" }, events);
        Assert.Equal(new[] { SnapshotPlayerState.Playing, SnapshotPlayerState.Stopped }, states.ToArray());
    }

    [Fact]
    public void ResumeAfterPauseWaitsForTheNextEntryOnly()
    {
        string path = NewFile();
        using (var recorder = NewRecorder(path))
        {
            recorder.Start();
            foreach (int t in new[] { 100000, 101500, 101550 })
            {
                recorder.RecordParameter(Speed(t, "600"));
            }
        }
        using (var player = new SnapshotPlayer(path))
        {
            int pauseAt = 101500;
            var done = new ManualResetEventSlim();
            player.SnapshotParameterReceived += (s, e) => { if (e.Parameter.Timestamp == pauseAt) player.Pause(); };
            player.PlaybackStateChanged += (s, e) => { if (player.PlaybackState == SnapshotPlayerState.Stopped) done.Set(); };
            player.Start();
            Assert.True(SpinWait.SpinUntil(() => player.CurrentTimestamp == 101550, 5000));
            var watch = System.Diagnostics.Stopwatch.StartNew();
            player.Resume();
            Assert.True(done.Wait(5000));
            Assert.InRange(watch.ElapsedMilliseconds, 0, 1000); // the 50 ms to the next entry, not the 1.5 s played before the pause

            pauseAt = -1;
            done.Reset();
            player.Start();
            player.Pause();
            player.Resume();
            Assert.True(done.Wait(5000));
        }
    }

    [Fact]
    public void SeekingWhilePlayingGoesOnFromTheNewTime()
    {
        string path = NewFile();
        using (var recorder = NewRecorder(path))
        {
            recorder.Start();
            foreach (int t in new[] { 0, 1000, 1050 })
            {
                recorder.RecordParameter(Speed(t, "600"));
            }
        }
        var events = new List<int>();
        using (var player = new SnapshotPlayer(path))
        {
            var done = new ManualResetEventSlim();
            player.SnapshotParameterReceived += (s, e) => events.Add(e.Parameter.Timestamp);
            player.PlaybackStateChanged += (s, e) => { if (player.PlaybackState == SnapshotPlayerState.Stopped) done.Set(); };
            player.Start();
            Assert.True(SpinWait.SpinUntil(() => player.CurrentTimestamp == 1000, 5000));
            player.CurrentTimestamp = 1020;
            Assert.True(done.Wait(5000));
        }
        Assert.Equal(new[] { 0, 1050 }, events);
    }

    [Fact]
    public void DamagedFileRaisesSnapshotException()
    {
        string path = NewFile();
        File.WriteAllText(path, "[HEADER]\nVersion§x\u0001\u0002\n");
        Assert.Throws<SnapshotException>(() => new SnapshotReader().Load(path));
    }
}
