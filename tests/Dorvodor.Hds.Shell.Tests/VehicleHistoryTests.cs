using System;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Repositories;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using GalaSoft.MvvmLight.Ioc;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data;
using VehicleHistoryApi;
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

        const string Token = "registration-token";

        static string StartCloud()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new VehicleHistoryApiServer(port, Token).Start();
            return "http://127.0.0.1:" + port;
        }

        static (VehicleHistorySynchronizationSession, string) Sync(IVehicleHistoryCloud cloud)
        {
            var report = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            var writer = new SyncFailuresFileWriter(report);
            var sync = new VehicleHistorySync.VehicleHistorySync(ServiceLocator.GetService<IVehicleHistoryLocalStorage>(), cloud, 2, 3);
            return (new VehicleHistorySynchronizationSession(sync, new SyncFailuresReportingConfiguration(new[] { writer }, new[] { writer }, new[] { writer })), report);
        }

        [Fact]
        public async System.Threading.Tasks.Task SyncUploadsUnsyncedSessionsWithTheirFilesAndCloudFindsThem()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            log.CreateActivityLogForCurrentSession();
            log.AddLogNote("synced note");
            var recording = Path.Combine(VehicleHistoryPaths.GetInstance().VehicleRecordings, Guid.NewGuid() + ".rec");
            Directory.CreateDirectory(Path.GetDirectoryName(recording));
            File.WriteAllBytes(recording, new byte[] { 4, 2 });
            log.AddStopRecording(Path.GetFileName(recording), TimeSpan.FromSeconds(3));
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            var current = storage.GetCurrentSession();
            var cloud = new VehicleHistoryCloud(new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata(Token)));

            var (session, _) = Sync(cloud);
            await session.RunAsync();

            Assert.Equal(0, session.Result);
            Assert.Empty(await cloud.ComputeUnsyncedDeltaAsync(new[] { current.SessionId }));
            var found = (await cloud.GetSessionsByVinAsync(current.Vin)).Single(s => s.Session == current.SessionId);
            Assert.Equal(1, found.NotesCount);
            Assert.Equal(1, found.RecordingsCount);
            var stop = (await cloud.GetSessionAsync(current.SessionId)).StopRecordingEntries.Single();
            var file = await cloud.DownloadStopRecordingFileAsync(current.SessionId, stop.ActivityLogEntryId);
            Assert.Equal(new byte[] { 4, 2 }, file.Contents);
            Assert.Contains(await cloud.SearchVinsAsync(current.Vin), v => v.Vin == current.Vin);
        }

        [Fact]
        public async System.Threading.Tasks.Task SyncReportsCloudUnavailableAndRefusedRegistration()
        {
            ServiceLocator.GetService<IActivityLogService>().AddLogNote("not synced");
            var (offline, report) = Sync(new VehicleHistoryCloud(new VehicleHistoryHttpClient("http://127.0.0.1:1")));
            await offline.RunAsync();
            Assert.Equal(1, offline.Result);
            Assert.Contains("Vehicle History cloud not available", File.ReadAllText(report));

            var (refused, _) = Sync(new VehicleHistoryCloud(new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata("wrong"))));
            await refused.RunAsync();
            Assert.Equal(2, refused.Result);
        }

        [Fact]
        public void ActivityLogScreenListsTheSessionAndShowsFaultsInPlace()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            log.CreateActivityLogForCurrentSession();
            log.AddLogNote("first");
            log.AddClearFaults(new Dorvodor.Xvds.IXvdsFaultCode[0]);
            log.Initialize();
            var vm = new ActivityLogViewModel { VehicleHistoryModel = log.VehicleHistoryModels.Last() };
            vm.ViewActivatedCommand.Execute(null);
            var note = vm.ActivityLogItems.Single(e => e.ActivityLogType == ActivityLogType.LogNote);
            Assert.Equal("first", note.LogNote);
            Assert.Equal(ActivityLogType.ClearFaults, vm.ActivityLogItems.Last().ActivityLogType);
            Assert.False(vm.ShowReportCommand.CanExecute(note));
        }

        [Fact]
        public async System.Threading.Tasks.Task SharingRegistersVerifiesTheEmailAndExchangesTheTokenGuid()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new VehicleHistoryApiServer(port);
            server.Start();
            var client = new VehicleHistoryHttpClient("http://127.0.0.1:" + port);
            var sharing = new VehicleHistorySharingOptionsViewModel(new SharingApiCloud(client)) { SharingOption = SharingOption.Domain, EmailAddress = "tech@fleet.example" };
            Assert.False(new VehicleHistorySharingOptionsViewModel(null) { EmailAddress = "tech" }.RegisterEmailAddressCommand.CanExecute(null));

            sharing.RegisterEmailAddressCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => sharing.EmailAddressSubmitted, 5000));
            sharing.SecretCode = "000000";
            sharing.VerifySecretCodeCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => sharing.SecretCodeMessage != null, 5000));
            Assert.False(sharing.SharingOptionWasSet);
            sharing.SecretCode = server.SentCodes["tech@fleet.example"];
            sharing.VerifySecretCodeCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => sharing.SharingOptionWasSet, 5000));

            var exchange = new TelnezoSharingGuid(null, new VehicleHistoryConnectionService(null, client));
            Assert.Same(GuidForTokenExchangeResult.NoSyncedSessionsAreAvailable, await exchange.ExchangeAsync("x"));
            await client.SendHttpPostAsync(new VehicleSessionDto { SessionIdentifier = "s1" }, "api/vehiclesessions/s1");
            Assert.Same(GuidForTokenExchangeResult.VehicleCodeNotFound, await exchange.ExchangeAsync("eA=="));
            await exchange.ExchangeAsync(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("tech@fleet.example")));
            Assert.Equal(sharing.UserGuid, exchange.GuidForTokenExchange.ToString());

            // The start hands the client the sharing option and domain that the registration keeps in the settings.
            client.SetRequestMetadata(new RequestMetadata(null, (int)sharing.SharingOption, sharing.DomainGuid));
            await client.SendHttpPostAsync(new VehicleSessionDto { SessionIdentifier = "s2" }, "api/vehiclesessions/s2");
            Assert.Equal(sharing.DomainGuid, server.LastRequestHeaders["DomainGuid"]);
        }

        [Fact]
        public async System.Threading.Tasks.Task SessionScreenOpensLocalAndCloudSessionsAndTheirTripData()
        {
            ServiceLocator.GetService<IActivityLogService>().CreateActivityLogForCurrentSession();
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            storage.AddLogNote("at the shop");
            var engine = new VehicleHistoryComponent("Engine");
            engine.Datapoints.Add(new VehicleHistoryDatapoint { Description = "Engine hours", EnglishValue = "120", EnglishUnits = "h" });
            storage.AddLifeTripData(new[] { engine });
            var current = storage.GetCurrentSession();
            var client = new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata(Token));
            var cloud = new VehicleHistoryCloud(client);
            await Sync(cloud).Item1.RunAsync();

            var found = (await new VehicleHistorySessions(storage, client, SharingOption.Domain).SearchAsync(current.Vin, null)).First(m => m.Session == current.SessionId);
            Assert.Equal(SessionPresence.CloudAndLocal, found.SessionPresence);
            var local = new VehicleHistorySessionViewModel { VehicleHistorySessionSummaryModel = found };
            local.ViewActivatedCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => local.EntryModels != null, 5000));
            var trip = local.EntryModels.Single(e => e.TripData != null);
            Assert.True(local.ShowTripDataCommand.CanExecute(trip));
            var datapoints = new VehicleHistoryDatapointViewModel();
            datapoints.Show(current.Vin, trip.TripData.Select(c => new VehicleHistoryComponentModel(c)).ToList());
            Assert.Equal("120 h", datapoints.ComponentModels.Single().TripData.Single().ValueWithUnit);

            SimpleIoc.Default.Unregister<IVehicleHistoryCloud>();
            SimpleIoc.Default.Register<IVehicleHistoryCloud>(() => cloud);
            try
            {
                var fromCloud = new VehicleHistorySessionViewModel
                {
                    VehicleHistorySessionSummaryModel = new VehicleHistorySessionSummaryModel(new VehicleHistorySessionSummary { SessionId = current.SessionId, IsFromCloud = true }, SessionPresence.Cloud)
                };
                fromCloud.ViewActivatedCommand.Execute(null);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => fromCloud.EntryModels != null, 5000));
                Assert.Equal(local.EntryModels.Select(e => e.Action + e.LogNote), fromCloud.EntryModels.Select(e => e.Action + e.LogNote));
                Assert.Equal("Engine hours", fromCloud.EntryModels.Single(e => e.TripData != null).TripData.Single().Datapoints.Single().Description);
            }
            finally
            {
                SimpleIoc.Default.Unregister<IVehicleHistoryCloud>();
                SimpleIoc.Default.Register<IVehicleHistoryCloud>(() => new VehicleHistoryCloud(ServiceLocator.GetService<IVehicleHistoryHttpClient>()));
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task CsvReportEntryOpensItsOwnFileWithNoCloudReachable()
        {
            var csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(csv, "ENG,Engine speed,600 rpm");
            ServiceLocator.GetService<IActivityLogService>().CreateActivityLogForCurrentSession();
            ServiceLocator.GetService<IActivityLogService>().AddFullReportData(csv);
            var id = ServiceLocator.GetService<IVehicleHistoryStorageService>().GetCurrentSession().SessionId;
            var session = new VehicleHistorySessionViewModel { VehicleHistorySessionSummaryModel = new VehicleHistorySessionSummaryModel(new VehicleHistorySessionSummary { SessionId = id }, SessionPresence.LocalStorage) };
            session.ViewActivatedCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => session.EntryModels != null, 5000));
            var entry = session.EntryModels.Single(e => e.Report != null);
            SimpleIoc.Default.Unregister<IVehicleHistoryCloud>();
            SimpleIoc.Default.Register<IVehicleHistoryCloud>(() => new VehicleHistoryCloud(new VehicleHistoryHttpClient("http://127.0.0.1:1")));
            try
            {
                Assert.Equal(csv, await session.Locate(entry, entry.Report.FileName, FileSource.FullReport, typeof(ReportFile)));
                File.Delete(csv);
                Assert.Null(await session.Locate(entry, entry.Report.FileName, FileSource.FullReport, typeof(ReportFile)));
            }
            finally
            {
                SimpleIoc.Default.Unregister<IVehicleHistoryCloud>();
                SimpleIoc.Default.Register<IVehicleHistoryCloud>(() => new VehicleHistoryCloud(ServiceLocator.GetService<IVehicleHistoryHttpClient>()));
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task SessionWithClearedFaultsOpensAgainFromTheCloud()
        {
            ServiceLocator.GetService<IActivityLogService>().CreateActivityLogForCurrentSession();
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            storage.AddClearFaults(new Dorvodor.Xvds.IXvdsFaultCode[0]);
            var current = storage.GetCurrentSession();
            var cloud = new VehicleHistoryCloud(new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata(Token)));
            await Sync(cloud).Item1.RunAsync();

            var session = new VehicleSessionDtoToVehicleHistorySessionAdapter(await cloud.GetSessionAsync(current.SessionId)).ToVehicleHistorySession();
            Assert.Empty(session.Entries.OfType<VehicleHistory.Data.Entries.VehicleHistoryClearFaultsEntry>().Single().ModuleFaults);
        }

        /// <summary>
        /// The cloud, refusing the first uploads it is given.
        /// </summary>
        class FlakyCloud : IVehicleHistoryCloud
        {
            readonly VehicleHistoryCloud cloud;
            int refusals;
            public readonly System.Collections.Generic.List<int> Batches = new System.Collections.Generic.List<int>();
            public FlakyCloud(VehicleHistoryCloud cloud, int refusals) { this.cloud = cloud; this.refusals = refusals; }
            public System.Threading.Tasks.Task<bool> UploadAsync(System.Collections.Generic.IEnumerable<VehicleHistorySessionSync> syncs)
            {
                Batches.Add(syncs.Count());
                if (refusals-- > 0) throw new System.Net.Http.HttpRequestException("refused");
                return cloud.UploadAsync(syncs);
            }
            public System.Threading.Tasks.Task<bool> IsAvailableAsync() => cloud.IsAvailableAsync();
            public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<string>> ComputeUnsyncedDeltaAsync(System.Collections.Generic.IEnumerable<string> ids) => cloud.ComputeUnsyncedDeltaAsync(ids);
            public System.Threading.Tasks.Task<System.Collections.Generic.List<VinSearchResult>> SearchVinsAsync(string vinStart) => cloud.SearchVinsAsync(vinStart);
            public System.Threading.Tasks.Task<System.Collections.Generic.List<SessionsSearchResult>> GetSessionsByVinAsync(string vin) => cloud.GetSessionsByVinAsync(vin);
            public System.Threading.Tasks.Task<System.Collections.Generic.List<SessionsSearchResult>> GetSessionsByUnitNumberAsync(string unitNumber) => cloud.GetSessionsByUnitNumberAsync(unitNumber);
            public System.Threading.Tasks.Task<VehicleSessionDto> GetSessionAsync(string id) => cloud.GetSessionAsync(id);
            public System.Threading.Tasks.Task<VehicleHistoryFile> DownloadStopRecordingFileAsync(string s, string e) => cloud.DownloadStopRecordingFileAsync(s, e);
            public System.Threading.Tasks.Task<VehicleHistoryFile> DownloadTestResultRecordingFileAsync(string s, string e) => cloud.DownloadTestResultRecordingFileAsync(s, e);
            public System.Threading.Tasks.Task<VehicleHistoryFile> DownloadFullReportFileAsync(string s, string e) => cloud.DownloadFullReportFileAsync(s, e);
            public System.Threading.Tasks.Task<VehicleHistoryFile> DownloadTestResultReportFileAsync(string s, string e) => cloud.DownloadTestResultReportFileAsync(s, e);
        }

        [Fact]
        public async System.Threading.Tasks.Task SyncRetriesABatchUpToTheLimitThenReportsIt()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            for (var i = 0; i < 3; i++)
            {
                log.CreateActivityLogForCurrentSession();
                log.AddLogNote("session " + i);
            }
            var retried = new FlakyCloud(new VehicleHistoryCloud(new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata(Token))), 2);
            var (session, _) = Sync(retried);
            await session.RunAsync();
            Assert.Equal(0, session.Result);
            Assert.Equal(retried.Batches[0], retried.Batches[2]);
            Assert.All(retried.Batches, size => Assert.InRange(size, 1, 2));

            var failing = new FlakyCloud(new VehicleHistoryCloud(new VehicleHistoryHttpClient(StartCloud(), new RequestMetadata(Token))), 3);
            var (failed, report) = Sync(failing);
            await failed.RunAsync();
            Assert.Equal(3, failed.Result);
            Assert.Equal(3, failing.Batches.Count);
            Assert.Contains("failed after 3 attempts", File.ReadAllText(report));
        }
    }
}
