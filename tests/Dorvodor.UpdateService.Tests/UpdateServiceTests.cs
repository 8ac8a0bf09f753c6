using Dorvodor.Registration.Api;
using Dorvodor.UpdateService.Common;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Dorvodor.UpdateService.Tests
{
    /// <summary>
    /// The update service started by mono-service, driven over its pipe by 027's InstallerClient.
    /// </summary>
    public class UpdateServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly ServiceFixture service;

        public UpdateServiceTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void ClientAsksForTheStatus()
        {
            var statuses = new BlockingCollection<Installer>();
            using (service.Connect(statuses, out Installer answer))
            {
                Assert.Contains(answer.Status, Enum.GetValues(typeof(InstallerStatus)).Cast<InstallerStatus>());
            }
        }

        [Fact]
        public void DownloadReportsProgressToEveryClient()
        {
            // Large enough to be reported while it runs: WebClient posts its progress and its end to the thread pool, and the
            // progress of a download that ends at once may be sent after the service has set it Downloaded, carrying Downloaded.
            File.WriteAllBytes(Path.Combine(service.Folder, "served", "progress.msi"), new byte[30000000]);
            var mine = new BlockingCollection<Installer>();
            var other = new BlockingCollection<Installer>();
            string target = Path.Combine(service.Folder, "download", "progress.msi");
            using (var client = service.Connect(mine, out _))
            using (service.Connect(other, out _))
            {
                client.Download(new Installer("App", service.Url("progress.msi")) { DownloadPath = target });

                Assert.Equal(30000000, service.WaitFor(other, e => e.Status == InstallerStatus.Downloading && e.BytesDownloaded > 0).DownloadSize);
                Assert.Equal(InstallerStatus.Downloaded, service.WaitFor(mine, e => e.Url == service.Url("progress.msi") && e.Status != InstallerStatus.Downloading).Status);
                Assert.Equal(30000000, new FileInfo(target).Length);
            }
        }

        [Fact]
        public void AFinishedDownloadKeepsItsFinalStatus()
        {
            File.WriteAllBytes(Path.Combine(service.Folder, "served", "large.msi"), new byte[30000000]);
            var statuses = new BlockingCollection<Installer>();
            using (var client = service.Connect(statuses, out _))
            {
                client.Download(new Installer("Large", service.Url("large.msi")) { DownloadPath = Path.Combine(service.Folder, "download", "large.msi") });
                Assert.Equal(InstallerStatus.Downloaded, service.WaitFor(statuses, e => e.Url == service.Url("large.msi") && e.Status != InstallerStatus.Downloading).Status);
                Thread.Sleep(1000);
                Assert.DoesNotContain(statuses.ToArray(), e => e.Status == InstallerStatus.Downloading);
            }
        }

        [Fact]
        public void UpdateTakesOnlyTheStatusOfItsOwnInstaller()
        {
            // The service tells each client on connecting of the last installer: here another one, whose download failed.
            var statuses = new BlockingCollection<Installer>();
            using (var client = service.Connect(statuses, out _))
            {
                client.Download(new Installer("Other", service.Url("missing.msi")) { DownloadPath = Path.Combine(service.Folder, "other", "missing.msi") });
                service.WaitFor(statuses, e => e.Status == InstallerStatus.DownloadFailed);
            }

            var events = new BlockingCollection<string>();
            string folder = Path.Combine(service.Folder, "update");
            using (Update update = Update.Instance)
            {
                update.SoftwareInstallReady += (s, e) => events.Add("ready " + File.Exists(Path.Combine(folder, "app.msi")));
                update.SoftwareDownloadFailed += (s, e) => events.Add("failed " + e.Message);
                update.StartDownload(new Registration.Api.Model.Installer("App 1.1", new Uri(service.Url("app.msi")), new Version(1, 1), false), folder);

                Assert.True(events.TryTake(out string first, 20000), "No event:\n" + service.Log);
                Assert.Equal("ready True", first);
            }
        }

        [Fact]
        public void DownloadOfABadUrlIsReportedAsFailed()
        {
            var statuses = new BlockingCollection<Installer>();
            using (var client = service.Connect(statuses, out _))
            {
                client.Download(new Installer("App", service.Url("missing.msi")) { DownloadPath = Path.Combine(service.Folder, "download", "missing.msi") });

                Installer failed = service.WaitFor(statuses, e => e.Url == service.Url("missing.msi") && e.Status != InstallerStatus.Downloading);
                Assert.Equal(InstallerStatus.DownloadFailed, failed.Status);
                Assert.Contains("404", (string)failed.Error);
                Assert.False(File.Exists(Path.Combine(service.Folder, "download", "missing.msi")));
            }
        }

        [Fact]
        public void DownloadGoesThroughAUsersProxyWhenTheUrlCantBeFetchedDirectly()
        {
            // A user whose Internet settings name the download stand-in as proxy; the URL's host doesn't resolve.
            const string sid = "S-1-5-21-1000";
            byte[] address = Encoding.ASCII.GetBytes("127.0.0.1:" + service.Port);
            var settings = new byte[16 + address.Length + 4];
            settings[8] = 0x2;
            BitConverter.GetBytes(address.Length).CopyTo(settings, 12);
            address.CopyTo(settings, 16);
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + sid).Close();
            using (RegistryKey connections = Registry.Users.CreateSubKey(sid + @"\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections"))
            {
                connections.SetValue("DefaultConnectionSettings", settings);
            }

            var statuses = new BlockingCollection<Installer>();
            string target = Path.Combine(service.Folder, "proxied", "app.msi");
            using (var client = service.Connect(statuses, out _))
            {
                client.Download(new Installer("App", "http://updates.invalid/app.msi") { DownloadPath = target });

                Installer result = service.WaitFor(statuses, e => e.Status != InstallerStatus.Downloading);
                Assert.True(result.Status == InstallerStatus.Downloaded, result.Error + "\n" + service.Log);
                Assert.Equal(100000, new FileInfo(target).Length);
            }
        }

        [Fact]
        public void InstallRunsTheMsiThroughMsiexecAndAReconnectingClientLearnsTheResult()
        {
            string package = Path.Combine(service.Folder, "install", "app.msi");
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            File.Copy(Path.Combine(service.Folder, "served", "app.msi"), package);

            service.RequestInstall(package, "/i /qn");
            service.WaitForLog("Saving installer settings");
            Thread.Sleep(500);

            var statuses = new BlockingCollection<Installer>();
            using (service.Connect(statuses, out _))
            {
                Assert.Equal(InstallerStatus.Installed, service.WaitFor(statuses, e => e.Status != InstallerStatus.Installing).Status);
            }
            Assert.Contains("/i /qn " + package, File.ReadAllText(Path.Combine(service.Folder, "msiexec.log")));
            // The service sends the result before it writes it into its settings file.
            for (int i = 0; i < 50 && !File.ReadAllText(service.InstallerSettings).Contains("<Status>Installed</Status>"); i++) Thread.Sleep(100);
            Assert.Contains("<Status>Installed</Status>", File.ReadAllText(service.InstallerSettings));
        }

        [Fact]
        public void DownloadAndInstallOutsideTheTemporaryFolderUseTheFileOfThatNameInIt()
        {
            // A client names a folder of its own (027's Update one in the user's temporary folder, not the service's):
            // the service writes and runs nothing there.
            string name = "kept-" + Guid.NewGuid().ToString("N") + ".msi";
            File.Copy(Path.Combine(service.Folder, "served", "app.msi"), Path.Combine(service.Folder, "served", name));
            string outside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outside-" + Guid.NewGuid().ToString("N"));
            string kept = Path.Combine(Path.GetTempPath(), name);
            try
            {
                var statuses = new BlockingCollection<Installer>();
                using (var client = service.Connect(statuses, out _))
                {
                    client.Download(new Installer("App", service.Url(name)) { DownloadPath = Path.Combine(outside, name) });
                    Installer result = service.WaitFor(statuses, e => e.Url == service.Url(name) && e.Status != InstallerStatus.Downloading);
                    Assert.Equal(InstallerStatus.Downloaded, result.Status);
                    Assert.Equal(kept, result.DownloadPath);
                }
                Assert.False(Directory.Exists(outside));

                service.RequestInstall(Path.Combine(outside, name), "/i /qn");
                for (int i = 0; i < 100 && !(File.Exists(service.InstallerSettings) && File.ReadAllText(service.InstallerSettings).Contains(name)); i++) Thread.Sleep(100);
                var installStatuses = new BlockingCollection<Installer>();
                using (service.Connect(installStatuses, out _))
                {
                    Assert.Equal(InstallerStatus.Installed, service.WaitFor(installStatuses, e => e.Status != InstallerStatus.Installing).Status);
                }
                Assert.Contains("/i /qn " + kept, File.ReadAllText(Path.Combine(service.Folder, "msiexec.log")));
            }
            finally
            {
                File.Delete(kept);
            }
        }

        [Fact]
        public void InstallerWithoutSignatureIsNotRun()
        {
            string package = Path.Combine(service.Folder, "served", "unsigned.msi");

            service.RequestInstall(package, "/i");
            service.WaitForLog("Installer failed to verify");

            var statuses = new BlockingCollection<Installer>();
            using (service.Connect(statuses, out Installer answer))
            {
                Assert.Equal(InstallerStatus.InstallFailed, answer.Status == InstallerStatus.Installing ? service.WaitFor(statuses, e => true).Status : answer.Status);
            }
            Assert.False(File.Exists(Path.Combine(service.Folder, "msiexec.log")) && File.ReadAllText(Path.Combine(service.Folder, "msiexec.log")).Contains(package));
        }
    }
}
