using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Renrizo.Sdk.DataServices.Authorization;
using Renrizo.Sdk.DataServices.RepairConnect;
using Xunit;

namespace Renrizo.Sdk.DataServices.Tests
{
    /// <summary>Starts the repair-information stand-in on a free port, discovers its endpoints and signs the device in.</summary>
    public class RepairInfoFixture : IDisposable
    {
        public const string AccessId = "dvd-app-0001", Secret = "app-secret-0001", Serial = "DV123456";
        public readonly HttpListener Server;
        public readonly Uri Base;
        public readonly Dictionary<string, string> Endpoints;
        public readonly string ActivationId, Token;

        public RepairInfoFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Base = new Uri("http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
            probe.Stop();
            Server = RepairInfo.RepairInfoServer.Start(Base.ToString());
            var auth = new M1AuthHttpClient();
            var ids = typeof(M1AuthDiscoveryIds).GetFields().Concat(typeof(M1RepairConnectDiscoveryIds).GetFields()).Select(f => (string)f.GetValue(null)).ToArray();
            Endpoints = auth.DiscoverEndpoints(Base, ids).Data.Endpoints.ToDictionary(e => e.Name, e => e.RawUri);
            var activation = auth.ActivateDevice(Uri(M1AuthDiscoveryIds.ActivateDevice), Serial, AccessId, Secret).Data;
            ActivationId = activation.ActivationId;
            var code = auth.AuthorizeDevice(Uri(M1AuthDiscoveryIds.AuthorizeDevice), AccessId, ActivationId, activation.ActivationSecret).Data.Code;
            Token = auth.RequestToken(Uri(M1AuthDiscoveryIds.RequestToken), code, AccessId).Data.AccessToken;
        }

        public Uri Uri(string id) => new Uri(Endpoints[id]);

        public void Dispose() => Server.Close();
    }

    [CollectionDefinition("RepairInfo")]
    public class RepairInfoCollection : ICollectionFixture<RepairInfoFixture> { }
}
