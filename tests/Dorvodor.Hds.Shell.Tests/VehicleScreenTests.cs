using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.ViewModel.Playback;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The summary, faults, calibration and playback screens' view-model logic over the real services on the
    /// engine stand-in (stubs/GuiApi).
    /// </summary>
    [Collection("Shell")]
    public class VehicleScreenTests : EngineTests
    {
        [Fact]
        public void NumericCalibrationChecksItsLimitsAndProgramsTheModule()
        {
            IXvdsModule engine = ConnectEngine();
            var calibration = new NumericCalibrationViewModel { Module = engine };
            calibration.ParseMessage("201§3§301");
            Assert.Equal("700.0", calibration.DatapointValue);
            Assert.Equal("600 rpm", calibration.MinimumValueWithUnits);

            var prompted = new ManualResetEventSlim();
            DataInputMessageReceivedEventHandler handler = (s, e) => prompted.Set();
            engine.DataInputMessageReceived += handler;
            var program = Task.Run(() => engine.RunVehicleAppCommand(VehicleAppCommand.ProgramCalibrations, new StringBuilder()));
            Assert.True(prompted.Wait(5000));
            engine.DataInputMessageReceived -= handler;

            calibration.Value = "1200";
            calibration.UpdateCommand.Execute(null);
            Assert.NotNull(calibration.ErrorMessage);
            calibration.Value = "850";
            calibration.UpdateCommand.Execute(null);
            Assert.Null(calibration.ErrorMessage);
            Assert.Equal(XvdsResult.Success, program.Result);

            calibration.ParseMessage("206");
            Assert.Equal("850", calibration.DatapointValue);
            calibration.ParseMessage("201§3§301");
            Assert.Equal("850.0", calibration.DatapointValue);
        }

        /// <summary>The faults screen's counting, called as its refresh calls it: the refresh's sorting needs WPF.</summary>
        private static readonly System.Reflection.MethodInfo CountFaults = typeof(PlaybackFaultsViewModel).GetMethod("LoopThroughFaultsAndUpdateModuleList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        [Fact]
        public void PlaybackFaultsStandAtThePlaybackTimeWithTheirModule()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".snapshot");
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var brakes = new SnapshotModule(2, 3, 11, "Brakes", "ABS", "Brake Application");
            var recorder = new SnapshotRecorder { RecordingName = file, Header = new SnapshotHeader("faults", "1DRVD0R5XKA123456") };
            recorder.Modules.Add(engine);
            recorder.Modules.Add(brakes);
            recorder.Start();
            recorder.RecordFault(new SnapshotFault(0, "Wheel speed sensor") { Module = brakes, Occurrences = "1", IsActive = true, Status = "Active" });
            recorder.RecordFault(new SnapshotFault(0, "Overspeed") { Module = engine, Occurrences = "1", IsEvent = true, Status = "Event" });
            Thread.Sleep(300);
            recorder.Stop();

            var playback = ServiceLocator.GetService<IPlaybackService>();
            playback.Start(file);
            var faults = playback.GetSnapshotFaults();
            var screen = new PlaybackFaultsViewModel(); // its refresh sorts through WPF: the counting is called as it calls it
            screen.Modules.Add(new ModuleModel(playback.Modules[0]));
            screen.Modules.Add(new ModuleModel(playback.Modules[1]));
            CountFaults.Invoke(screen, new object[] { faults });
            CountFaults.Invoke(screen, new object[] { faults }); // a second refresh, after the placeholder rows
            playback.Stop();
            Assert.Equal(new[] { "1:Active", "0:Logged" }, faults.Select(f => f.UnitAddress + ":" + f.FaultStatus));
            Assert.Equal(new[] { "Engine #1 0/1", "Module_LoadShedding 0/0", "Module_CylinderBalance 0/0", "Brakes 1/0" },
                screen.Modules.Select(m => (m.Name ?? m.TranslationString) + " " + m.NumberOfCurrentFaults + "/" + m.NumberOfLoggedFaults));
        }

        /// <summary>Writes a recording of the module with what the action records, and gives its file.</summary>
        private static string Record(SnapshotModule module, Action<SnapshotRecorder> record)
        {
            var recorder = new SnapshotRecorder { RecordingName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".snapshot"), Header = new SnapshotHeader("playback", "1DRVD0R5XKA123456") };
            recorder.Modules.Add(module);
            recorder.Start();
            record(recorder);
            recorder.Stop();
            return recorder.RecordingName;
        }

        private static SnapshotParameterDetail EngineSpeed(SnapshotModule module)
        {
            var speed = new SnapshotParameterDetail(module, 190) { Description = "Engine Speed", EnglishUnits = "rpm" };
            module.ParameterDetails.Add(speed.Id, speed);
            return speed;
        }

        [Fact]
        public void PlaybackFaultsListTheModulesOfTheRecordingPlaying()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var brakes = new SnapshotModule(1, 3, 11, "Brakes", "ABS", "Brake Application");
            string first = Record(engine, r => r.RecordFault(new SnapshotFault(0, "Overspeed") { Module = engine, IsActive = true }));
            string second = Record(brakes, r => r.RecordFault(new SnapshotFault(0, "Wheel speed sensor") { Module = brakes, IsActive = true }));
            var playback = ServiceLocator.GetService<IPlaybackService>();
            var screen = new PlaybackFaultsViewModel();
            playback.Start(first);
            screen.Modules.Add(new ModuleModel(playback.Modules[0])); // as its refresh (sorting through WPF) fills an empty list
            playback.Start(second);
            playback.Stop();
            Assert.Empty(screen.Modules); // the next refresh fills the brakes
        }

        [Fact]
        public void PlaybackFaultsStandInTheirLastStateAtTheTime()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            string file = Record(engine, r => { foreach (int t in new[] { 0, 100, 200 }) r.RecordFault(new SnapshotFault(t, "Overspeed") { Module = engine, Id = "190", Fmi = "0", IsActive = t != 100 }); });
            var playback = ServiceLocator.GetService<IPlaybackService>();
            playback.Start(file);
            playback.Stop();
            Assert.Equal(FaultStatus.Inactive, playback.GetFaults(150).Single().FaultStatus);
            Assert.Equal(FaultStatus.Active, playback.GetFaults(200).Single().FaultStatus);
        }

        [Fact]
        public void PlaybackDataShowsADatapointChosenBeforeItsFirstValue()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var speed = EngineSpeed(engine);
            string file = Record(engine, r =>
            {
                r.RecordFault(new SnapshotFault(0, "Overspeed") { Module = engine, IsActive = true });
                r.RecordParameter(new SnapshotParameter(speed, 5000) { EnglishValue = "600" });
            });
            var playback = ServiceLocator.GetService<IPlaybackService>();
            playback.Start(file);
            var data = new PlaybackDataViewModel { DatapointsSelectedForGraphing = true };
            List<DatapointsAvailableModel> graphed = null;
            Messenger.Default.Register<List<DatapointsAvailableModel>>(this, NotificationTokens.SetPlaybackGraphDatapoints, m => graphed = m);
            data.GraphText = "Module_ENG.Engine Speed";
            data.GraphCommand.Execute(null);
            Messenger.Default.Unregister(this);
            playback.Stop();
            Assert.Equal("600", graphed.Single().Datapoints.Single().CurFramePosition);
        }

        [Fact]
        public void PlaybackResumesFromThePausedTime()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var speed = EngineSpeed(engine);
            string file = Record(engine, r => { for (int t = 0; t <= 5000; t += 250) r.RecordParameter(new SnapshotParameter(speed, t) { EnglishValue = "600" }); });
            var playback = ServiceLocator.GetService<IPlaybackService>();
            var next = new ManualResetEventSlim();
            EventHandler<SnapshotParameterReceivedEventArgs> received = (s, e) => next.Set();
            playback.Start(file);
            Thread.Sleep(1600);
            playback.Pause();
            playback.ParameterReceived += received;
            playback.Resume();
            bool inStep = next.Wait(1000); // the next value a step after the paused time, not 1750 ms later
            playback.ParameterReceived -= received;
            playback.Stop();
            Assert.True(inStep);
        }

        [Fact]
        public void PlaybackPausedBetweenTwoFaultsResumesWithTheNextOne()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            string file = Record(engine, r => { foreach (int t in new[] { 0, 1500, 3000 }) r.RecordFault(new SnapshotFault(t, "Fault " + t) { Module = engine, IsActive = true }); });
            var playback = ServiceLocator.GetService<IPlaybackService>();
            var received = new System.Collections.Concurrent.BlockingCollection<string>();
            EventHandler<SnapshotFaultReceivedEventArgs> handler = (s, e) => received.Add(e.Fault.Description);
            playback.FaultReceived += handler;
            playback.Start(file);
            Assert.True(received.TryTake(out string first, 5000));
            Thread.Sleep(300);
            playback.Pause();
            var shown = playback.GetSnapshotFaults().Select(f => f.Description).ToList();
            playback.Resume();
            Assert.True(received.TryTake(out string next, 5000));
            playback.FaultReceived -= handler;
            playback.Stop();
            Assert.Equal(new[] { "Fault 0" }, shown);
            Assert.Equal("Fault 1500", next);
        }

        [Fact]
        public void PlaybackFaultsScreenCountsEachFaultChangeAsItIsPlayed()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var speed = EngineSpeed(engine);
            string file = Record(engine, r =>
            {
                r.RecordParameter(new SnapshotParameter(speed, 0) { EnglishValue = "600" });
                foreach (int t in new[] { 300, 900 }) r.RecordFault(new SnapshotFault(t, "Overspeed") { Module = engine, Id = "190", Fmi = "0", IsActive = t == 300 });
            });
            var playback = ServiceLocator.GetService<IPlaybackService>();
            var screen = new PlaybackFaultsViewModel();
            var counts = new System.Collections.Concurrent.BlockingCollection<string>();
            EventHandler<SnapshotFaultReceivedEventArgs> refresh = (s, e) => // as the screen refreshes on each fault; its sorting needs WPF
            {
                CountFaults.Invoke(screen, new object[] { playback.GetSnapshotFaults() });
                counts.Add(screen.Modules[0].NumberOfCurrentFaults + "/" + screen.Modules[0].NumberOfInactiveFaults);
            };
            playback.Start(file);
            screen.Modules.Add(new ModuleModel(playback.Modules[0]));
            playback.FaultReceived += refresh;
            Assert.True(counts.TryTake(out string played, 5000));
            Assert.True(counts.TryTake(out string last, 5000)); // the recording's last entry: the screen shows it after the end
            playback.FaultReceived -= refresh;
            playback.Stop();
            Assert.Equal(new[] { "1/0", "0/1" }, new[] { played, last });
        }

        [Fact]
        public void PlaybackDataListsOnlyTheModulesOfTheRecordingPlaying()
        {
            var engine = new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application");
            var brakes = new SnapshotModule(1, 3, 11, "Brakes", "ABS", "Brake Application");
            var speed = EngineSpeed(engine);
            var wheel = new SnapshotParameterDetail(brakes, 84) { Description = "Wheel Speed", EnglishUnits = "mph" };
            brakes.ParameterDetails.Add(wheel.Id, wheel);
            string first = Record(engine, r => r.RecordParameter(new SnapshotParameter(speed, 0) { EnglishValue = "600" }));
            string second = Record(brakes, r => r.RecordParameter(new SnapshotParameter(wheel, 0) { EnglishValue = "30" }));
            var playback = ServiceLocator.GetService<IPlaybackService>();
            var data = new PlaybackDataViewModel();
            playback.Start(first);
            playback.Start(second);
            playback.Stop();
            Assert.Equal(new[] { "ABS:Wheel Speed" }, data.Modules.SelectMany(m => m.DatapointsAvailableModels.SelectMany(g => g.Datapoints).Select(d => m.TranslationString + ":" + d.TranslationString)));
        }

        [Fact]
        public void PlaybackDataMarksEveryModuleLoadingOnlyWhileOneIs()
        {
            var data = new PlaybackDataViewModel();
            data.Modules.Add(new ModuleModel(new SnapshotModule(1, 1, 0, "Engine #1", "ENG", "Engine Application")));
            data.Modules.Add(new ModuleModel(new SnapshotModule(1, 3, 11, "Brakes", "ABS", "Brake Application")));
            var navigation = ServiceLocator.GetService<INavigationService>();
            data.ViewActivatedCommand.Execute(null);
            data.Modules[0].IsLoading = true;
            navigation.UpdateLeftModuleListBoxSourceWithModules(data.Modules);
            Assert.True(data.Modules[1].IsLoading);
            data.Modules[0].IsLoading = false; // the engine is loaded
            navigation.UpdateLeftModuleListBoxSourceWithModules(data.Modules);
            data.ViewDeactivatedCommand.Execute(null);
            Assert.All(data.Modules, m => Assert.False(m.IsLoading));
        }

        [Fact]
        public void SummaryCountsTheVehiclesFaultsAndARecordingFromItPlaysThemBack()
        {
            IXvdsModule engine = ConnectEngine();
            var summary = new ModuleModel(engine, false); // as the summary lists the module
            WaitFor(() => summary.ActiveFaultCount == 2 && summary.InactiveFaultCount == 1);

            var recording = ServiceLocator.GetService<IRecordingService>();
            recording.StartRecording(); // the toolbar's record button: the summary has no datapoint on screen
            Thread.Sleep(300);
            recording.StopRecording();
            var playback = ServiceLocator.GetService<IPlaybackService>();
            playback.Start(recording.GetRecordingFileName());
            playback.Stop();
            Assert.Equal(client.Modules.Count, playback.Modules.Count);
            Assert.Equal(engine.FaultCodes.Select(f => f.Description + f.IsActive).OrderBy(f => f),
                playback.Faults.Where(f => f.Module.Name == engine.Name).Select(f => f.Description + f.IsActive).OrderBy(f => f));
        }

        /// <summary>Records the engine speed on screen for a second and a half and starts playing it back.</summary>
        private IPlaybackService RecordEngineSpeedAndPlay()
        {
            IXvdsModule engine = ConnectEngine();
            var datapoints = ServiceLocator.GetService<IDatapointService>();
            var recording = ServiceLocator.GetService<IRecordingService>();
            IXvdsDatapoint speed = engine.GetDatapoint(Udi.EngineSpeed);
            speed.UpdateAttributes(DatapointAttributes.All);
            speed.UpdateDescriptions();
            datapoints.SubscribeDatapoint(speed);
            recording.StartRecording();
            Thread.Sleep(1500);
            recording.StopRecording();
            datapoints.UnsubscribeDatapoints(engine);

            var playback = ServiceLocator.GetService<IPlaybackService>();
            playback.Start(recording.GetRecordingFileName());
            return playback;
        }

        [Fact]
        public void PlaybackDataRowsShowTheValuesPlayedAndAtTheTimeChosen()
        {
            var playback = RecordEngineSpeedAndPlay();
            var data = new PlaybackDataViewModel();
            data.ViewActivatedCommand.Execute(null);
            var row = data.Modules.Single(m => m.TranslationString == "ENG").DatapointsAvailableModels.Single().Datapoints.Single();
            WaitFor(() => row.CurFramePosition != null);
            playback.Pause();
            playback.ChangeCurrentTimestamp(100000);
            Assert.Equal(playback.Parameters.Last().EnglishValue, row.CurFramePosition);
            data.ViewDeactivatedCommand.Execute(null);
            playback.Stop();
        }

        [Fact]
        public void PlaybackDataGraphsTheDatapointsNamedInItsText()
        {
            LogSettings.Instance.LogDatapointPayload = false;
            var playback = RecordEngineSpeedAndPlay();
            playback.Pause();
            var data = new PlaybackDataViewModel { DatapointsSelectedForGraphing = true };
            data.ViewActivatedCommand.Execute(null);
            playback.ChangeCurrentTimestamp(100000);
            Assert.Equal("Module_ENG", data.Modules.Single(m => m.TranslationString == "ENG").DatapointsAvailableModels.Single().Title);

            List<DatapointsAvailableModel> graphed = null;
            Messenger.Default.Register<List<DatapointsAvailableModel>>(this, NotificationTokens.SetPlaybackGraphDatapoints, m => graphed = m);
            data.GraphText = "Module_ENG.Engine Speed; Coolant";
            Assert.Equal("Module_ENG.Engine Speed", data.GraphText);
            data.GraphCommand.Execute(null);
            var graphedSpeed = graphed.Single().Datapoints.Single();
            Assert.Equal(playback.Parameters.Last().EnglishValue, graphedSpeed.CurFramePosition);
            Assert.Equal(playback.Parameters.Average(p => double.Parse(p.EnglishValue, System.Globalization.CultureInfo.InvariantCulture)), graphedSpeed.Average, 3);

            data.GraphText = string.Empty;
            Assert.Empty(graphed);
            Messenger.Default.Unregister(this);
            data.ViewDeactivatedCommand.Execute(null);
            playback.Stop();
        }
    }
}
