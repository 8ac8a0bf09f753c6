using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Dorvodor.Registration.Api.Tests
{
    /// <summary>The registration and software-update stand-in on a free port of 127.0.0.1, with its own list of updates.</summary>
    public sealed class StandIn : IDisposable
    {
        public RegistrationServer.RegistrationServer Server { get; }

        public StandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string downloads = Path.Combine(Path.GetTempPath(), "RegistrationStandIn" + port);
            Directory.CreateDirectory(downloads);
            File.WriteAllText(Path.Combine(downloads, "DorvodorHds-1.1.exe"), "installer 1.1");
            Server = new RegistrationServer.RegistrationServer($"http://127.0.0.1:{port}/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updates.xml"), downloads);
            Server.Start();
        }

        public void Dispose() => Server.Dispose();
    }
}
