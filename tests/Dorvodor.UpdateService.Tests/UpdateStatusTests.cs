using Dorvodor.Registration.Api;
using Dorvodor.UpdateService.Common;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Xunit;

// These tests serve the service's pipe themselves: none may run while the service of ServiceFixture holds it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvodor.UpdateService.Tests
{
    /// <summary>
    /// 027's Update over the service's pipe, the test sending the service's STATUS messages in its place.
    /// </summary>
    public class UpdateStatusTests
    {
        private const string Url = "http://127.0.0.1:1/app.msi";

        [Fact]
        public void UpdateAsksForOneInstallWhenDownloadedIsSentTwice()
        {
            // Progress reports that come in as the download completes send Downloaded again.
            var ready = Download(new Installer(null, InstallerStatus.None), InstallerStatus.Downloading, InstallerStatus.Downloaded, InstallerStatus.Downloaded);
            Assert.True(ready.TryTake(out _, 10000));
            Assert.False(ready.TryTake(out _, 1000));
        }

        [Fact]
        public void UpdateAsksForNoInstallOnTheDownloadedOfAnEarlierDownloadOfItsUrl()
        {
            // The service answers the connection with its last status: here the same installer's, downloaded before.
            var ready = Download(new Installer("App", Url) { Status = InstallerStatus.Downloaded });
            Assert.False(ready.TryTake(out _, 1000));
        }

        /// <summary>Answers Update's STATUS with the answer and its DOWNLOAD with the statuses; gives a value for each SoftwareInstallReady.</summary>
        private static BlockingCollection<bool> Download(Installer answer, params InstallerStatus[] statuses)
        {
            var ready = new BlockingCollection<bool>();
            using (var pipe = new NamedPipeServerStream(InstallerMessage.PipeName))
            {
                Task connected = pipe.WaitForConnectionAsync();
                Update.Instance.SoftwareInstallReady += (s, e) => ready.Add(true);
                Update.Instance.StartDownload(new Registration.Api.Model.Installer("App 1.1", new Uri(Url), new Version(1, 1), false), Path.GetTempPath());
                connected.Wait();

                var reader = new BinaryReader(pipe);
                var writer = new BinaryWriter(pipe);
                Assert.Equal(InstallerMessage.STATUS, reader.ReadString());
                writer.Write(InstallerMessage.Format(InstallerMessage.STATUS, answer));
                Assert.StartsWith(InstallerMessage.DOWNLOAD, reader.ReadString());
                foreach (InstallerStatus status in statuses)
                {
                    writer.Write(InstallerMessage.Format(InstallerMessage.STATUS, new Installer("App", Url) { Status = status }));
                }
                writer.Flush();
                return ready;
            }
        }
    }
}
