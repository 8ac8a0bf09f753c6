using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dorvodor.Registration.Gui.Tests
{
    /// <summary>
    /// An X display for the WinForms dialogs: the one in DISPLAY (e.g. under xvfb-run -a), else an Xvfb of its own that
    /// ends with the test process (its last client); and the registration and software-update stand-in on a free port of 127.0.0.1.
    /// </summary>
    public sealed class Display : IDisposable
    {

        public RegistrationServer.RegistrationServer Server { get; }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "RegistrationGuiTests-" + Guid.NewGuid().ToString("N"));

        public Display()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -terminate -nolisten tcp -screen 0 1024x768x24") { UseShellExecute = false, RedirectStandardOutput = true });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine().Trim());
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(Path.Combine(Folder, "served"));
            File.WriteAllText(Path.Combine(Folder, "served", "DorvodorHds-1.1.exe"), "installer 1.1");
            Server = new RegistrationServer.RegistrationServer($"http://127.0.0.1:{port}/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updates.xml"), Path.Combine(Folder, "served"));
            Server.Start();
        }

        /// <summary>Runs the message loop until the condition holds or the timeout passes.</summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("Display")]
    public class DisplayCollection : ICollectionFixture<Display>
    {
    }
}
