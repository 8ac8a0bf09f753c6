using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Countly;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The one container as App sets it up, once per run: the engine allows one client. FileSettings holds a WPF
    /// image, which Mono cannot load, so settings resolve to none here.
    /// </summary>
    public static class TestContainer
    {
        private static readonly object Gate = new object();
        private static bool done;

        public static void Setup()
        {
            lock (Gate)
            {
                if (done) return;
                Paths.CommonApplicationData = Path.Combine(Path.GetTempPath(), "hds-" + Guid.NewGuid().ToString("N"));
                SimpleIoc.Default.Reset();
                ServiceLocator.RegisterServices();
                SimpleIoc.Default.Unregister<ISettingsService>();
                SimpleIoc.Default.Register<ISettingsService>(() => null);
                ServiceLocator.GetService<IActivityLogService>().Initialize();
                AnalyticsServer.Start();
                done = true;
            }
        }

        /// <summary>A free port on this machine's loopback, for a stand-in server.</summary>
        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string FreePrefix() => "http://127.0.0.1:" + FreePort() + "/";
    }

    /// <summary>
    /// The analytics server of the run, on this machine: Countly starts once per process, so the first use starts it
    /// here, as the shell's start does at CountlyServerUrl. It keeps the path and body of every request.
    /// </summary>
    public static class AnalyticsServer
    {
        private static readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

        static AnalyticsServer()
        {
            var prefix = TestContainer.FreePrefix();
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    Requests.Enqueue(context.Request.Url.AbsolutePath + " " + System.Net.WebUtility.UrlDecode(new StreamReader(context.Request.InputStream).ReadToEnd()));
                    context.Response.Close();
                }
            });
            CountlyService.Initialize(prefix);
        }

        public static void Start() { }

        /// <summary>Whether a request holding every text comes within 5 s.</summary>
        public static bool Received(params string[] texts) => SpinWait.SpinUntil(() => Requests.Any(r => texts.All(r.Contains)), 5000);
    }

    /// <summary>
    /// A test class on the engine stand-in: the container set up, the vehicle disconnected after each test.
    /// </summary>
    public abstract class EngineTests : IDisposable
    {
        static EngineTests()
        {
            TestContainer.Setup();
        }

        protected readonly IConnectionService connection = ServiceLocator.GetService<IConnectionService>();
        protected readonly IModuleService modules = ServiceLocator.GetService<IModuleService>();
        protected readonly IXvdsClient client = ServiceLocator.GetService<IXvdsClient>();

        public void Dispose()
        {
            if (client.Modules.Count > 0)
            {
                var done = new ManualResetEventSlim();
                ConnectVehicleEventHandler handler = (s, e) => done.Set();
                connection.ConnectVehicleStateChanged += handler;
                connection.BeginDisconnect();
                Assert.True(done.Wait(5000));
                connection.ConnectVehicleStateChanged -= handler;
            }
        }

        protected static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>
        /// Scans, connects every module found, waits until all are connected and gives the engine.
        /// </summary>
        protected IXvdsModule ConnectEngine()
        {
            var scan = ServiceLocator.GetService<IScanVehicleService>();
            scan.Scan(AutoIdScanMode.Auto);
            ((ConnectionService)connection).Connect(scan.SortAutoIdItems(scan.AutoIdItems));
            WaitFor(() => client.Modules.All(m => m.ConnectionStatus == ConnectionStatus.VehicleConnected));
            return modules.GetEngineModule();
        }
    }

    /// <summary>
    /// The vehicle services as the container joins them, on the engine stand-in (stubs/GuiApi):
    /// scan, connect, modules, live data, recording and playback, faults, history.
    /// </summary>
    [Collection("Shell")]
    public class VehicleServiceTests : EngineTests
    {
        private List<AutoIdItem> Scan()
        {
            var scan = ServiceLocator.GetService<IScanVehicleService>();
            var states = new List<ScanVehicleState>();
            ScanVehicleEventHandler handler = (s, e) => states.Add(e.State);
            scan.ScanVehicleStateChanged += handler;
            scan.Scan(AutoIdScanMode.Auto);
            scan.ScanVehicleStateChanged -= handler;
            Assert.Equal("Scanning,Success", string.Join(",", states));
            return scan.SortAutoIdItems(scan.AutoIdItems);
        }

        private void Connect()
        {
            var items = Scan();
            var initialized = new List<IXvdsModule>();
            EventHandler<IXvdsModule> handler = (s, m) => initialized.Add(m);
            connection.ModuleInitialized += handler;
            ((ConnectionService)connection).Connect(items);
            connection.ModuleInitialized -= handler;
            Assert.Equal(items.Count, initialized.Count);
            Assert.Equal(ConnectVehicleState.Success, connection.ConnectVehicleState);
            WaitFor(() => client.Modules.All(m => m.ConnectionStatus == ConnectionStatus.VehicleConnected));
        }

        [Fact]
        public void ScanFindsTheVehicleAndConnectAndDisconnectRegisterItsModules()
        {
            var scan = ServiceLocator.GetService<IScanVehicleService>();
            var items = Scan();
            Assert.Equal("1DRVD0R5XKA123456", scan.Vin);
            Assert.True(scan.VinIsValid);
            Assert.Equal(3, items.Count);

            Connect();
            Assert.Equal(ConnectionType.Connected, connection.ConnectionType);
            Assert.Equal("1DRVD0R5XKA123456", modules.Vin);

            var states = new List<ConnectVehicleState>();
            connection.ConnectVehicleStateChanged += (s, e) => states.Add(e.State);
            connection.BeginDisconnect();
            WaitFor(() => states.Contains(ConnectVehicleState.None));
            Assert.Empty(client.Modules);
            Assert.Null(modules.Vin);
        }

        private class Analytics : ICountlyModuleTrackingService, ICountlyFordSecurityService
        {
            public List<ModuleModel> Modules;
            public bool SecurityFailuresTracked;
            public Task TrackAllModuleDataAsync(IEnumerable<ModuleModel> modules) { Modules = modules.ToList(); return Task.CompletedTask; }
            public Task TrackFordSecurityFailures() { SecurityFailuresTracked = true; return Task.CompletedTask; }
        }

        [Fact]
        public void ConnectHandsTheConnectedModulesToTheAnalytics()
        {
            var items = Scan();
            var analytics = new Analytics();
            new ConnectionService(client, modules, null, null, analytics, analytics).Connect(items);
            WaitFor(() => client.Modules.All(m => m.ConnectionStatus == ConnectionStatus.VehicleConnected));
            Assert.Equal(client.Modules, analytics.Modules.Select(m => m.Module));
            Assert.True(analytics.SecurityFailuresTracked);
        }

        [Fact]
        public void ConnectRecordsTheEventOfAModuleOfAListedMake()
        {
            Connect();
            Assert.True(AnalyticsServer.Received("/i", "VehicleModules", "\"Manufacturer\":\"Torronix\""));
        }

        [Fact]
        public void ModuleServiceClassifiesModulesAndListsTheirData()
        {
            Connect();
            IXvdsModule engine = modules.GetEngineModule();
            Assert.Equal("ENG", engine.ShortName);
            Assert.True(modules.IsTransmission(Protocol.J1939, 3) && modules.IsAbs(Protocol.J1939, 11) && modules.IsEmission(Protocol.J1939, 61));
            Assert.False(modules.IsEngine(Protocol.J1708, 0));
            Assert.Contains(modules.GetRecordableDatapoints(engine), d => d.Id == 101);
            Assert.NotEmpty(modules.GetCalibrationCategories());
            Assert.Equal("KA123456", modules.GetVehicleId(modules.Vin));
        }

        [Fact]
        public void RecordingOfLiveDataPlaysBackWithSeek()
        {
            LogSettings.Instance.LogDatapointPayload = false;
            Connect();
            IXvdsModule engine = modules.GetEngineModule();
            var datapoints = ServiceLocator.GetService<IDatapointService>();
            var recording = ServiceLocator.GetService<IRecordingService>();
            IXvdsDatapoint speed = engine.GetDatapoint(Udi.EngineSpeed);
            speed.UpdateAttributes(DatapointAttributes.All);
            datapoints.SubscribeDatapoint(speed);
            Assert.Same(speed, recording.Datapoints.Single());

            recording.StartRecording();
            Assert.True(recording.IsRecording, "recording");
            Thread.Sleep(1500);
            recording.StopRecording();
            Assert.True(speed.Subscribed, "shown"); // still shown on screen
            datapoints.UnsubscribeDatapoints(engine);
            Assert.False(speed.Subscribed, "unsubscribed");

            var playback = ServiceLocator.GetService<IPlaybackService>();
            List<SnapshotParameter> atSeek = null;
            playback.ParameterReceivedDueToTimestampChanged += (s, p) => atSeek = p;
            playback.Start(recording.GetRecordingFileName());
            Assert.True(playback.IsPlaying, "playing");
            Assert.True(playback.Parameters.Count > 1, "parameters");
            playback.Pause();
            Assert.True(playback.IsPaused);
            playback.ChangeCurrentTimestamp(100000);
            Assert.Equal(playback.EndTimestamp, playback.CurrentTimestamp);
            Assert.Same(playback.Parameters.Last(), atSeek.Single());
            Assert.Null(playback.GetParameter(atSeek[0].ParameterDetail, playback.StartTimestamp - 1));
            playback.Stop();
            Assert.True(playback.IsStopped);
        }

        [Fact]
        public void RecordingIsLoggedInTheHistoryAndOpensFromIt()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            Connect();
            var recording = ServiceLocator.GetService<IRecordingService>();
            recording.StartRecording();
            Thread.Sleep(2000);
            recording.StopRecording();

            var session = ServiceLocator.GetService<IVehicleHistoryStorageService>().GetCurrentSession();
            var history = new ViewModel.ActivityLogViewModel { VehicleHistoryModel = log.VehicleHistoryModels.Single(m => m.Session == session.SessionId) };
            history.ViewActivatedCommand.Execute(null);
            var stop = history.ActivityLogItems.Last(e => e.ActivityLogType == ActivityLogType.StopRecording);
            Assert.Equal(ActivityLogType.StartRecording, history.ActivityLogItems[history.ActivityLogItems.IndexOf(stop) - 1].ActivityLogType);
            Assert.NotEqual("00:00:00", stop.RecordingDuration);
            var playback = ServiceLocator.GetService<IPlaybackService>();
            bool started = false; // the recording (faults at its start) may be played out at once
            playback.PlaybackStarted += (s, e) => started = true;
            history.ShowRecordingCommand.Execute(stop);
            Assert.True(started, "playing from the history");
            playback.Stop();
        }

        [Fact]
        public void SelectedFaultGivesItsDescriptionAndProtocol()
        {
            Connect();
            IXvdsModule engine = modules.GetEngineModule();
            client.SubscribeFaultCodeGroups();
            WaitFor(() => engine.FaultCodes.Count > 0);
            var faults = ServiceLocator.GetService<IFaultService>();
            IXvdsFaultCode code = engine.FaultCodes.First();
            faults.SelectedFaultModel = new FaultModel(code, null);
            Assert.Equal(code.Description, faults.FaultDescription);
            Assert.Equal(Protocol.J1939, faults.GetSelectedFaultProtocol());
            client.UnsubscribeFaultCodeGroups();
        }

        [Fact]
        public void VehicleHistoryKeepsASessionPerVehicle()
        {
            var history = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            int notes = 0;
            history.LogNoteAdded += (s, e) => notes++;
            modules.Vin = "1DRVD0R5XKA123456";
            history.AddLogNote("Checked the coolant level");
            VehicleHistorySessionCheck(history, "1DRVD0R5XKA123456");
            modules.Vin = "1DRVD0R5XKA654321";
            history.AddLogNote("Second truck");
            VehicleHistorySessionCheck(history, "1DRVD0R5XKA654321");
            Assert.Equal(2, notes);
            modules.Vin = null;
        }

        [Fact]
        public void LogNotesScreenSavesANoteToTheSessionAndListsIt()
        {
            modules.Vin = "1DRVD0R5XKA777777";
            var notes = new ViewModel.LogNotesViewModel();
            Assert.False(notes.SaveCommand.CanExecute(null));
            notes.TextLogNotes = "Replaced the fan clutch";
            notes.SaveCommand.Execute(null);
            Assert.Equal("Replaced the fan clutch", notes.CurrentSessionLogNotes.Single().LogNote);
            Assert.True(notes.CloseWindow);
            modules.Vin = null;
        }

        private static void VehicleHistorySessionCheck(IVehicleHistoryStorageService history, string vin)
        {
            var session = history.GetCurrentSession();
            Assert.Equal(vin, session.Vin);
            history.LoadSummaries();
            Assert.Equal(vin, history.GetSession(session.SessionId).Vin);
        }

        [Fact]
        public void QuickListAndAccessLevelKeepTheirLimits()
        {
            var quickList = ServiceLocator.GetService<IQuickListService>();
            var access = ServiceLocator.GetService<IAccessLevelService>();
            Assert.True(access.IsAccessible(AccessLevel.Basic));
            Assert.False(access.IsAccessible(AccessLevel.Pro));

            Connect();
            var datapoints = modules.GetRecordableDatapoints();
            foreach (var datapoint in datapoints.Take(quickList.MaxCount + 1))
            {
                quickList.Add(datapoint);
            }

            Assert.Equal(Math.Min(datapoints.Count, quickList.MaxCount), quickList.Count);
            Assert.False(quickList.Add(datapoints[0]));
            quickList.Clear();
        }

        [Fact]
        public void Rp1210AdaptersAreReadFromTheirIniFiles()
        {
            string folder = Path.Combine(Paths.CommonApplicationData, "windows");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "RP121032.ini"), "[RP1210Support]\nAPIImplementations=DRVLINK,MISSING\n");
            File.WriteAllText(Path.Combine(folder, "DRVLINK.ini"), "[VendorInformation]\nName=Drive Link\nDevices=1\nProtocols=1\n[DeviceInformation1]\nDeviceID=1\nDeviceName=USB\nDeviceDescription=Drive Link USB\n[ProtocolInformation1]\nProtocolString=J1939\nDevices=1\n");
            var service = new Rp1210Service(folder);

            var vendor = service.ReadAllVendorInfo().Single();
            Assert.Equal("Drive Link", vendor.Name);
            Assert.Equal(new short[] { 1 }, vendor.Protocols.Single().DeviceIds);
            Assert.False(service.GetVciStatus(vendor, vendor.Devices[0]));
            File.WriteAllText(Path.Combine(folder, "DRVLINK.dll"), "");
            Assert.True(service.GetVciStatus(vendor, vendor.Devices[0]));
        }
    }
}
