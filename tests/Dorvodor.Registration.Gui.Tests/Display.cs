using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

            using (var timer = new System.Windows.Forms.Timer())
            {
                timer.Start(); // Mono opens the display here; when a control opens it first, it fails to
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

        /// <summary>Hands each modal form that opens (the topmost) once to the answer, until disposed.</summary>
        public static IDisposable Answer(Action<Form> answer)
        {
            var seen = new System.Collections.Generic.HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top != null && seen.Add(top)) top.BeginInvoke(answer, top); // not in the tick: a dialog the answer opens runs its own loop
            };
            timer.Start();
            return timer;
        }

        /// <summary>The controls of a form, nested ones too.</summary>
        public static System.Collections.Generic.IEnumerable<T> All<T>(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All<Control>(c))).OfType<T>();

        public static T One<T>(Control control, string text) where T : Control => All<T>(control).Single(c => c.Text == text);

        /// <summary>Clicks a control that has no PerformClick (the arrows).</summary>
        public static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("Display")]
    public class DisplayCollection : ICollectionFixture<Display>
    {
    }
}
