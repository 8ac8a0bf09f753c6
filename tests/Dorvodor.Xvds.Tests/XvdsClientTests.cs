using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Dorvodor.Xvds.Tests
{
    /// <summary>
    /// Each job runs from XvdsClient as the shell creates it, against the engine stand-in
    /// (stubs/GuiApi), which calls back from its own thread.
    /// </summary>
    public class XvdsClientTests : IDisposable
    {
        private readonly XvdsClient client = new XvdsClient();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "xvds-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            client.Dispose();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        private IXvdsModule Engine()
        {
            var autoId = new AutoId();
            Assert.True(autoId.Scan(AutoIdScanMode.Auto));
            IXvdsModule module = client.CreateModule(autoId.AutoIdItems[0]);
            Assert.True(module.Register());
            client.SetPostRegistrationCallbacks();
            module.UpdateModuleInformation();
            module.UnitType = UnitType.English;
            return module;
        }

        [Fact]
        public void StartingTheEngineReportsConnectionAndPower()
        {
            var power = new List<PowerSource>();
            var status = new List<ConnectionStatus>();
            int testThread = Thread.CurrentThread.ManagedThreadId;
            client.PowerNotificationReceived += (s, e) => power.Add(e.PowerSource);
            client.ConnectionStatusReceived += (s, e) => { if (Thread.CurrentThread.ManagedThreadId != testThread) status.Add(e.ConnectionStatus); };

            IXvdsModule module = Engine();
            WaitFor(() => status.Contains(ConnectionStatus.VehicleConnected) && client.PowerState.PowerSource == PowerSource.VehiclePower);

            client.SetDictionaryValue("PowerSource", "2");
            client.SetDictionaryValue("VehicleConnected", "0");
            WaitFor(() => status.Contains(ConnectionStatus.VehicleDisconnected) && power.Contains(PowerSource.Battery));
            Assert.Equal(ConnectionStatus.VehicleDisconnected, module.ConnectionStatus);
        }

        [Fact]
        public void ScanFindsControllersAndKeepsTheBypassList()
        {
            var autoId = new AutoId();
            Assert.True(autoId.Scan(AutoIdScanMode.Auto));
            Assert.Equal(new[] { "ENG", "TRN", "ABS" }, autoId.AutoIdItems.Select(i => i.ShortName));
            Assert.Equal("ACM", autoId.GetAdditionalAutoIdItems(1).Single(i => i.IsOemSpecific).ShortName);
            Assert.Equal("1DRVD0R5XKA123456", autoId.GetVin(out bool valid));
            Assert.True(valid);
            Assert.Equal("Engine #1", autoId.GetLongEcuName(Protocol.J1939, 0));
            Assert.Equal("TRN", autoId.GetShortEcuName(Protocol.J1939, 3));
            Assert.Equal(new short[] { 0, 61 }, autoId.GetSupportedAddresses(1, Protocol.J1939));
            Assert.Empty(autoId.GetSupportedAddresses(9, Protocol.J1939));

            // The licence check refuses; registration with the engine still runs behind it.
            autoId.Register(AutoIdScanMode.Auto);
            Assert.True(autoId.Registered);
            autoId.Unregister();
            Assert.False(autoId.Registered);

            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "bypass.xml");
            Assert.Empty(AutoIdBypass.Load(path));
            AutoIdBypass.Save(path, autoId.AutoIdItems);
            Assert.Equal(new[] { 1, 2, 3 }, AutoIdBypass.Load(path).Select(i => i.Id));
        }

        [Fact]
        public void ModuleRegistersSwitchesUnitsAndUnregisters()
        {
            IXvdsModule module = Engine();
            Assert.Same(module, client.Modules.Single());
            Assert.Equal("Engine Application", module.ApplicationName);

            var changed = new List<UnitType>();
            client.UnitTypeChanged += (s, e) => changed.Add(module.UnitType);
            module.UnitType = UnitType.Metric;
            IXvdsDatapoint temperature = module.GetDatapoint(Udi.EngineCoolantTemperature);
            temperature.UpdateAttributes(DatapointAttributes.Units);
            Assert.Equal(UnitType.Metric, changed.Single());
            Assert.Equal("degC", temperature.Units);

            Assert.True(module.Unregister());
            Assert.False(module.Registered);
            Assert.Empty(client.Modules);
        }

        [Fact]
        public void CategoriesAndDatapointsAreBrowsed()
        {
            IXvdsModule module = Engine();
            IXvdsCategory data = module.GetCategories(XvdsCategoryType.DataList).Single();
            Assert.Equal("Engine Data", data.Description);
            Assert.True(module.SelectCategory(data));
            Assert.Same(data, module.SelectedCategory);
            Assert.Equal(13, module.GetCategoryById(13).CategoryId);

            IList<IXvdsDatapoint> datapoints = data.GetDatapoints(DatapointAttributes.Description);
            Assert.Equal(new uint[] { 101, 102, 103, 104, 105 }, datapoints.Select(d => d.Id));
            Assert.Equal("Engine Speed", datapoints[0].LongDescription);

            IXvdsDatapoint speed = module.GetDatapoints(new List<Udi> { Udi.EngineSpeed }).Single();
            speed.UpdateAttributes(DatapointAttributes.All);
            Assert.Equal("rpm", speed.EnglishUnits);
            Assert.Equal("3000", speed.EnglishValueMaximum);
            Assert.Equal(2, speed.GetContainerCategories(XvdsCategoryType.DataList).Count + speed.GetContainerCategories(XvdsCategoryType.PrivateDataList).Count);

            IXvdsDatapoint fan = module.GetDatapoint(716);
            fan.UpdateEnumerations();
            Assert.Equal(2, fan.Enumerations.Count);
            Assert.Equal(0, client.Api.WI_GetDPEnumGroupItemInfo(module.Handle, fan.Id, 0, 1, out _, out _, out _, out string format));
            Assert.Equal("%d", format);
        }

        [Fact]
        public void LiveDatapointsArriveUntilUnsubscribed()
        {
            IXvdsModule module = Engine();
            var received = new List<string>();
            client.DatapointReceived += (s, e) => { lock (received) received.Add(e.Datapoint.Value); };
            IXvdsDatapoint speed = module.GetDatapoint(Udi.EngineSpeed);
            int shown = 0; // what a view bound to ValueWithUnit is told
            ((INotifyPropertyChanged)speed).PropertyChanged += (s, e) => { if (e.PropertyName == nameof(speed.ValueWithUnit)) Interlocked.Increment(ref shown); };

            Assert.True(module.SubscribeDatapoints(new List<IXvdsDatapoint> { speed }, true));
            WaitFor(() => received.Count > 2 && shown > 2);
            Assert.True(speed.Subscribed);
            Assert.True(int.Parse(speed.RawValue) >= 650);

            Assert.True(module.UnsubscribeDatapoints(new List<IXvdsDatapoint> { speed }));
            Thread.Sleep(150);
            int count = received.Count;
            Thread.Sleep(300);
            Assert.Equal(count, received.Count);
        }

        [Fact]
        public void FaultCodesArriveAndClear()
        {
            IXvdsModule module = Engine();
            var information = new List<FaultInformationReceivedEventArgs>();
            client.FaultInformationReceived += (s, e) => information.Add(e);
            client.SubscribeFaultCodeGroups();
            WaitFor(() => module.FaultCodes.Count == 3 && information.Count == 1);

            IXvdsFaultCode coolant = module.FaultCodes.Single(f => f.FaultId == 110000);
            Assert.True(coolant.IsActive);
            Assert.Equal("110", coolant.Spn.Value);
            Assert.Equal("0", coolant.Fmi.Value);
            Assert.Equal("Engine Coolant Temperature - Data Valid But Above Normal Range", coolant.Description);
            Assert.Equal("Check the coolant level and the fan drive.", coolant.GetCodeTips());
            Assert.True(coolant.GetAssociatedDatapoints());
            Assert.Equal(new uint[] { 102, 101 }, coolant.AssociatedDatapoints.Select(d => d.Id));
            Assert.Equal("FREEZE_FRAME", information[0].FreezeFrameCategorySymbolicName);
            Assert.True(module.FaultCodes.Single(f => f.FaultId == 190015).IsEvent);

            Assert.True(coolant.Clear());
            Assert.DoesNotContain(module.FaultCodes.ToArray(), f => f.FaultId == 110000 && f.IsActive); // removed, or already reported again as inactive
            WaitFor(() => module.FaultCodes.Any(f => f.FaultId == 110000 && !f.IsActive));
            Assert.True(module.ClearFaultCodes());
            WaitFor(() => module.FaultCodes.Count > 0 && module.FaultCodes.All(f => !f.IsActive));
        }

        [Fact]
        public void VehicleAppCommandsAnswerPromptsAndAbort()
        {
            IXvdsModule module = Engine();
            client.GeneralMessageReceived += (s, e) => e.Module.SendMessageResponse(0, string.Empty);
            client.DataInputMessageReceived += (s, e) => e.Module.SendMessageResponse(0, "750");
            client.GenericMessageReceived += (s, e) => e.Result = 1;
            client.GenericDataInputMessageReceived += (s, e) => { e.ResponseMessage = "Pat"; e.Result = 1; };
            client.GaugeMessageReceived += (s, e) => { if (e.Title == "Cylinder Cutout Test" && e.Value > 0) e.Module.SetAbortFlag(true); };

            bool ok = false;
            Assert.Equal(XvdsResult.Success, module.RunVehicleAppCommand(VehicleAppCommand.StartCalibration, ref ok));
            Assert.True(ok);
            Assert.Equal(XvdsResult.Success, module.RunVehicleAppCommand(VehicleAppCommand.ProgramCalibrations, ref ok));
            IXvdsDatapoint idle = module.GetCategories(XvdsCategoryType.Programmable).Single().GetDatapoints().Single();
            idle.UpdateAttributes(DatapointAttributes.Value);
            Assert.Equal("750.0", idle.Value);

            Assert.Equal(XvdsResult.Success, module.RunVehicleAppCommand(VehicleAppCommand.RunProcedureByVdsid, new StringBuilder("201", 16), ref ok));
            Assert.True(ok);
            var report = new StringBuilder(256);
            Assert.Equal(XvdsResult.Success, module.RunVehicleAppCommand(VehicleAppCommand.GenerateVehicleHealthReport, report, ref ok));
            Assert.Equal("VIN=1DRVD0R5XKA123456;Controllers=3;ActiveFaults=2;Technician=Pat", report.ToString());
            Assert.Equal(XvdsResult.Success, module.RunVehicleAppCommand(VehicleAppCommand.ResetTripData, ref ok));

            Assert.Equal(XvdsResult.ErrorCancel, module.RunVehicleAppCommand(VehicleAppCommand.RunProcedureByVdsid, new StringBuilder("202", 16), ref ok));
            Assert.False(ok);
        }

        [Fact]
        public void ShorterDataInputReplyEndsTheEngineBuffer()
        {
            client.GenericDataInputMessageReceived += (s, e) => { e.ResponseMessage = "Pat"; e.Result = 1; };
            IntPtr buffer = Marshal.StringToHGlobalAnsi("Technician"); // the engine's text in its buffer
            try
            {
                int result = 0;
                client.CallbackGenericDataInputMessageReceived("Technician name", 1, 1, ref result, buffer, 10, '\0');
                Assert.Equal("Pat", Marshal.PtrToStringAnsi(buffer));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void DictionaryValuesAreSetAndRead()
        {
            client.SetDictionaryValue("Shop", "Bay 4");
            Assert.Equal("Bay 4", client.GetDictionaryValue("Shop"));
            Assert.Equal("eng", client.GetDictionaryValue("Language"));
            Assert.Equal((int)XvdsResult.ErrorNotFound, Assert.Throws<XvdsException>(() => client.GetDictionaryValue("Missing")).XvdsError);
        }

        [Fact]
        public void SessionIsRecordedWithBookmarksAndPlayedBack()
        {
            IXvdsModule module = Engine();
            Assert.True(module.SubscribeDatapoints(new List<IXvdsDatapoint> { module.GetDatapoint(Udi.EngineSpeed) }));
            IXvdsRecordingSession recording = client.CreateRecordingSession();
            bool complete = false;
            recording.RecordingComplete += (s, e) => complete = true;
            recording.Start(folder, 60000);
            Thread.Sleep(300);
            recording.RecordBookmark(BookmarkType.UserInitiated);
            Thread.Sleep(300);
            recording.Stop();
            Assert.True(complete);
            Assert.False(recording.Recording);

            IXvdsPlaybackSession playback = client.CreatePlaybackSession();
            var played = new List<int>();
            client.DatapointReceived += (s, e) => { if (e.Datapoint.Module.Handle != module.Handle) lock (played) played.Add(int.Parse(e.Datapoint.RawValue)); };
            playback.Load(folder, "eng");
            Assert.Equal(XvdsPlaybackState.Loaded, playback.PlaybackState);
            Assert.Equal(BookmarkType.UserInitiated, playback.GetBookmarks().Single().Type);
            Assert.Equal(1, playback.PlaybackModules.Single().ModuleId);

            playback.Step(playback.RecordingLength / 2);
            WaitFor(() => playback.PlaybackPosition == playback.RecordingLength / 2);
            playback.Play();
            Assert.Equal(XvdsPlaybackState.Playing, playback.PlaybackState);
            playback.Pause();
            Assert.Equal(XvdsPlaybackState.Paused, playback.PlaybackState);
            playback.Play();
            WaitFor(() => playback.PlaybackState == XvdsPlaybackState.Stopped);
            Assert.NotEmpty(played);
            playback.Unload();
            Assert.Equal(XvdsPlaybackState.Unloaded, playback.PlaybackState);
        }

        [Fact]
        public void StartingAgainWhileRecordingSavesTheFirstRecording()
        {
            Engine();
            string first = Path.Combine(folder, "first"), second = Path.Combine(folder, "second");
            using (IXvdsRecordingSession recording = client.CreateRecordingSession())
            {
                recording.Start(first, 60000);
                recording.Start(second, 60000);
                Assert.True(File.Exists(Path.Combine(first, "recording.xvr")));
                Assert.True(recording.Recording);
                recording.Stop();
            }
            Assert.True(File.Exists(Path.Combine(second, "recording.xvr")));
        }

        [Fact]
        public void EngineLogAndValidationLogsAreWritten()
        {
            Directory.CreateDirectory(folder);
            string engineLog = Path.Combine(folder, "engine.log");
            Assert.Equal(0, client.Api.WI_StartSingleFileLogging(engineLog, 0, LogFileOptions.Override));
            client.LogSettings.LogPath = folder;
            client.LogSettings.LogDatapointPayload = true;
            client.LogSettings.LogFaultCodePayload = true;

            IXvdsModule module = Engine();
            module.SubscribeDatapoints(module.GetCategories(XvdsCategoryType.DataList).Single().GetDatapoints().Take(1).ToList());
            module.SubscribeFaultCodeGroups();
            WaitFor(() => module.FaultCodes.Count == 3);
            Thread.Sleep(200);
            client.LogSettings.LogDatapointPayload = false;
            client.LogSettings.LogFaultCodePayload = false;
            Assert.Equal(0, client.Api.WI_StopSingleFileLogging());

            string log = File.ReadAllText(engineLog);
            Assert.Contains("Fault code 110000 (group 7001, key 1) received", log);
            Assert.Contains("Fault code 110000 (group 7001, key 1) active", log); // the first payload of an active code
            string[] datapoints = File.ReadAllLines(Path.Combine(folder, "Engine #1_DatapointOutput.tab"));
            Assert.StartsWith("PID\t", datapoints[0]);
            Assert.StartsWith("54\t", datapoints[1]);
            Assert.Contains("Type\tID", File.ReadAllText(Path.Combine(folder, "Engine #1_FaultCodeOutput.tab")));
        }
    }
}
