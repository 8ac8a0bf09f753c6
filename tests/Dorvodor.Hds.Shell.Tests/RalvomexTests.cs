using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Dorvodor.Hds.Shell.Entities.Ralvomex;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Ralvomex;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.ViewModel.Ralvomex;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// Ralvomex OEM application updates over the agent's pipe, and the Ralvomex screens.
    /// </summary>
    public class RalvomexTests
    {
        private class Log : ILogService
        {
            public void WriteError(Exception exception) { }
            public void WriteError(string message, Exception exception) { }
            public void WriteWarning(string message, Exception exception) { }
            public void WriteLine(string message) { }
            public void WriteLine(string format, params object[] args) { }
        }

        private class OemApps : IOemApplicationService
        {
            public int DefaultApplicationId { get; set; }
            public IEnumerable<OemGroupModel> OemGroups => new OemGroupModel[0];
            public void LoadApplicationConfiguration(string path) { }
            public void Refresh() { }
            public void RefreshFaultStatus() { }
            public bool DoesOemApplicationSupportModule(OemApplicationModel application, IXvdsModule module) => false;
            public OemGroupModel FindOemGroup(IXvdsModule module) => null;
        }

        private static RalvomexConfigurationService Configured()
        {
            var config = new RalvomexConfigurationService(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "RalvomexConfig.xml"));
            config.Config.SuiteId = "S1";
            config.Config.UserEnteredSerialNumber = "SN-1";
            config.Config.Licenses = new[] { new RalvomexLicense { ProductNumber = "A1", ProductKey = "K1" } };
            config.Save();
            return config;
        }

        /// <summary>
        /// The agent's application entries (JSON of a model with a WPF logo) are not read here: Mono cannot reflect them.
        /// </summary>
        [Fact]
        public void UpdateCheckAsksTheAgentOverItsPipe()
        {
            var pipeName = "ralvomex-" + Guid.NewGuid().ToString("N");
            var received = new List<string>();
            using (var agent = new NamedPipeServerStream(pipeName, PipeDirection.InOut))
            {
                new Thread(() =>
                {
                    agent.WaitForConnection();
                    var reader = new BinaryReader(agent);
                    var writer = new BinaryWriter(agent);
                    received.Add(reader.ReadString());
                    writer.Write("APP_COUNT|0");
                    writer.Flush();
                    received.Add(reader.ReadString());
                }) { IsBackground = true }.Start();

                using (var service = new RalvomexOemAppUpdateService(Configured(), new OemApps(), new Log(), pipeName))
                {
                    var completed = new ManualResetEventSlim();
                    service.CheckForUpdatesCompleted += (s, e) => completed.Set();

                    service.Start();

                    Assert.True(service.Connected);
                    Assert.True(completed.Wait(5000));
                    for (int i = 0; i < 50 && received.Count < 2; i++) Thread.Sleep(20);
                    Assert.Equal(new[] { "APP_COUNT", "CHECK_UPDATES" }, received);
                    Assert.Equal(0, service.NumberOfUpdates);
                }
            }
        }

        [Fact]
        public void UpdateServiceStaysIdleOffARalvomexSystem()
        {
            var config = new RalvomexConfigurationService(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            using (var service = new RalvomexOemAppUpdateService(config, new OemApps(), new Log(), "no-agent"))
            {
                service.Start();
                Assert.False(service.Connected);
                Assert.Empty(service.AvailableApps);
            }
        }

        private class Updates : IRalvomexOemAppUpdateService
        {
            public event EventHandler CheckForUpdatesCompleted;
            public event EventHandler NumberOfUpdatesChanged { add { } remove { } }
            public event EventHandler<RalvomexApplicationModel> AppStatusUpdated { add { } remove { } }
            public List<RalvomexApplicationModel> AvailableApps { get; } = new List<RalvomexApplicationModel>();
            public bool Connected => true;
            public int NumberOfUpdates { get; set; }
            public int Started;
            public void CheckForUpdates()
            {
                AvailableApps.Add(new RalvomexApplicationModel { Id = "A1", Status = RalvomexApplicationStatus.UpdateAvailable, RegistrationRequired = true });
                NumberOfUpdates = 1;
                CheckForUpdatesCompleted?.Invoke(this, EventArgs.Empty);
            }
            public void Start() => Started++;
            public void Stop() { }
        }

        private class Discovery : IRalvomexOemAppDiscoveryService
        {
            public System.Threading.Tasks.Task DiscoverAsync() => System.Threading.Tasks.Task.CompletedTask;
        }

        [Fact]
        public void DiscoveryAddsTheOrganizationsApplicationsAndReportsThoseInstalled()
        {
            var catalogue = Path.GetTempFileName();
            File.WriteAllText(catalogue, "<Catalogue><App OrgId=\"O1\" ProductNumber=\"A1\" AppName=\"Suite\" AppVersion=\"2.0\" />" +
                "<App OrgId=\"O1\" ProductNumber=\"A2\" AppName=\"Tool\" AppVersion=\"1.0\" ParentProductNumber=\"A1\" RegRequired=\"true\" /></Catalogue>");
            var prefix = "http://127.0.0.1:" + new Random().Next(20000, 40000) + "/";
            using (var server = new RalvomexTssServer.RalvomexTssServer(prefix, catalogue))
            {
                server.Start();
                var config = Configured();
                config.Config.OrgId = "O1";
                var updates = new Updates();
                updates.AvailableApps.Add(new RalvomexApplicationModel { Id = "A1", Version = "1.0", Status = RalvomexApplicationStatus.UpdateAvailable });

                new RalvomexOemAppDiscoveryService(config, updates, new Log(), prefix + "TSS.svc", () => "PC-1").DiscoverAsync().Wait();

                Assert.Equal("SN-1 S1", server.Computers["PC-1"]);
                var tool = updates.AvailableApps[1];
                Assert.Equal("A2", tool.Id);
                Assert.Same(updates.AvailableApps[0], tool.ParentApp);
                Assert.True(tool.RegistrationKeyMissing);
                Assert.Equal(new[] { "A1=1.0" }, server.Installed["PC-1"]);
            }
        }

        [Fact]
        public void OemAppsWindowShowsTheCheckedApplications()
        {
            var updates = new Updates();
            var viewModel = new RalvomexOemAppsViewModel(updates, Configured(), new Discovery());

            viewModel.LoadWindowCommand.Execute(null);
            viewModel.WindowActivatedCommand.Execute(null);

            Assert.Equal(1, updates.Started);
            Assert.Equal("A1", Assert.Single(viewModel.AvailableOemApps).Id);
            Assert.True(viewModel.UpdatesAvailable);
            Assert.False(viewModel.CheckingForUpdates);
            Assert.Equal(Strings.UpdateAvailableMessage, viewModel.CheckingForUpdatesStatus);
        }

        [Fact]
        public void OemAppsWindowEndsItsCheckWhenNoAgentAnswers()
        {
            using (var updates = new RalvomexOemAppUpdateService(Configured(), new OemApps(), new Log(), "no-agent"))
            {
                var viewModel = new RalvomexOemAppsViewModel(updates, Configured(), new Discovery());

                viewModel.WindowActivatedCommand.Execute(null);

                Assert.False(viewModel.CheckingForUpdates);
                Assert.Equal(Strings.NoUpdatesAvailable, viewModel.CheckingForUpdatesStatus);
            }
        }

        [Fact]
        public void SerialNumberIsRequiredAndClosingCancelsIt()
        {
            var dialog = new RalvomexSerialNumberViewModel { SerialNumber = "  " };
            dialog.OkCommand.Execute(null);
            Assert.Null(dialog.IsCloseWindow);
            Assert.Equal(Strings.SerialNumberInvalid, dialog.ErrorText);

            dialog.SerialNumber = " SN-2 ";
            dialog.OkCommand.Execute(null);
            Assert.True(dialog.IsCloseWindow);
            Assert.Equal("SN-2", dialog.SerialNumber);

            var cancelled = new RalvomexSerialNumberViewModel { SerialNumber = "SN-3" };
            cancelled.ClosingWindowCommand.Execute(new CancelEventArgs());
            Assert.Null(cancelled.SerialNumber);
        }
    }
}
