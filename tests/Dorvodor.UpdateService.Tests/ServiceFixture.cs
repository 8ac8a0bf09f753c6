using Dorvodor.Registration.Api;
using Dorvodor.UpdateService.Common;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UpdateDownloads;
using Xunit;

namespace Dorvodor.UpdateService.Tests
{
    /// <summary>
    /// Runs the service under mono-service from the build output, with the download stand-in, the stand-in msiexec on
    /// its PATH and its registry in a folder of its own. Its pipe and InstallerSettings.xml are in the temporary folder.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "UpdateServiceTests-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        private readonly StringBuilder log = new StringBuilder();
        private readonly DownloadServer downloads;
        private readonly Process service;

        public ServiceFixture()
        {
            File.Delete(InstallerSettings);
            string served = Directory.CreateDirectory(Path.Combine(Folder, "served")).FullName;
            File.WriteAllBytes(Path.Combine(served, "app.msi"), Msi(true, 100000));
            File.WriteAllBytes(Path.Combine(served, "unsigned.msi"), Msi(false, 1000));
            downloads = new DownloadServer(Port, served);
            downloads.Start();

            // The service and this process share the registry folder (ProxyLoader reads it).
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string stubs = Path.GetFullPath(Path.Combine(bin, "../../../../../stubs/UpdateService/path"));
            var start = new ProcessStartInfo("mono-service", $"--no-daemon -l:\"{Folder}/service.lock\" -d:\"{bin}\" Dorvodor.UpdateService.exe")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = bin
            };
            start.EnvironmentVariables["PATH"] = stubs + ":" + Environment.GetEnvironmentVariable("PATH");
            start.EnvironmentVariables["MSIEXEC_LOG"] = Path.Combine(Folder, "msiexec.log");
            service = Process.Start(start);
            service.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            service.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            service.BeginOutputReadLine();
            service.BeginErrorReadLine();
        }

        public string Log { get { lock (log) return log.ToString(); } }

        public string InstallerSettings => Path.Combine(Path.GetTempPath(), "InstallerSettings.xml");

        public string Url(string name) => $"http://127.0.0.1:{Port}/{name}";

        /// <summary>A connected client (027's InstallerClient) that collects each status it is sent after the first, the answer to its STATUS;
        /// the last reports of the download before may still come to every client, before or after that answer.</summary>
        internal InstallerClient Connect(BlockingCollection<Installer> statuses, out Installer answer)
        {
            var client = new InstallerClient();
            client.StatusChanged += (s, e) => statuses.Add(e);
            for (int attempt = 0; client.Start(1000) == false; attempt++)
            {
                if (attempt == 20) throw new TimeoutException("The service did not open its pipe:\n" + Log);
            }
            Assert.True(statuses.TryTake(out answer, 10000), "No answer to STATUS");
            return client;
        }

        public Installer WaitFor(BlockingCollection<Installer> statuses, Predicate<Installer> wanted)
        {
            var seen = new StringBuilder();
            while (statuses.TryTake(out Installer installer, 20000))
            {
                if (wanted(installer)) return installer;
                seen.Append(installer.Status + " ");
            }
            throw new TimeoutException("No such status after " + seen + ":\n" + Log);
        }

        /// <summary>The program being updated (the stand-in client in its own process) asks for the install.</summary>
        public void RequestInstall(string path, string arguments)
        {
            // This process's clients must be gone: the service closes every client but the user agent for the install
            // (under Mono, the user agent too: processes run by mono are all named mono-sgen there).
            Thread.Sleep(1000);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(bin, "DorvodorUpdateAgent.exe")}\" INSTALL App \"{path}\" \"{arguments}\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process requester = Process.Start(start))
            {
                string said = requester.StandardOutput.ReadToEnd();
                requester.WaitForExit();
                lock (log) log.AppendLine("requester: " + said);
            }
        }

        /// <summary>Waits until the service's log holds the text; fails with the log after a minute.</summary>
        public void WaitForLog(string text)
        {
            for (int i = 0; i < 600 && !Log.Contains(text); i++) Thread.Sleep(100);
            if (!Log.Contains(text)) throw new TimeoutException("No \"" + text + "\" in the log:\n" + Log);
        }

        /// <summary>An installer database (compound file) with or without its \005DigitalSignature stream.</summary>
        private static byte[] Msi(bool signed, int size)
        {
            var bytes = new byte[size];
            new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }.CopyTo(bytes, 0);
            if (signed) Encoding.Unicode.GetBytes("\u0005DigitalSignature").CopyTo(bytes, 1024);
            return bytes;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The service started its user agents (DorvodorUpdateAgent.exe of this folder) in sessions of their own.
            string agent = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorvodorUpdateAgent.exe");
            foreach (string proc in Directory.GetDirectories("/proc"))
            {
                try
                {
                    if (int.TryParse(Path.GetFileName(proc), out int id) && File.ReadAllText(proc + "/cmdline").Contains(agent + "\0") && File.ReadAllText(proc + "/cmdline").StartsWith("mono"))
                        Process.GetProcessById(id).Kill();
                }
                catch (Exception) { }
            }
            if (!service.HasExited) service.Kill();
            downloads.Stop();
            Directory.Delete(Folder, true);
            File.Delete(InstallerSettings);
        }
    }
}
