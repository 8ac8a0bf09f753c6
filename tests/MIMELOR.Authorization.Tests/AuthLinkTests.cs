using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Renrizo.Sdk.DataServices.Authorization;
using DataServicesAuth = Renrizo.Sdk.DataServices.Authorization.M1AuthHttpClient;
using Xunit;

namespace MIMELOR.Authorization.Tests
{
    /// <summary>Secure-gateway link calls through M1AuthLinkHttpClient against the repair-information stand-in.</summary>
    public class AuthLinkTests : IDisposable
    {
        const string AccessId = "dvd-app-0001", Serial = "DV123456";
        readonly HttpListener server;
        readonly M1AuthLinkHttpClient link = new M1AuthLinkHttpClient();
        readonly string token;

        public AuthLinkTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var baseUri = new Uri("http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
            probe.Stop();
            server = RepairInfo.RepairInfoServer.Start(baseUri.ToString());
            link.BaseUri = baseUri;
            var auth = new DataServicesAuth();
            var endpoints = auth.DiscoverEndpoints(baseUri, new[] { M1AuthDiscoveryIds.ActivateDevice, M1AuthDiscoveryIds.AuthorizeDevice, M1AuthDiscoveryIds.RequestToken }).Data.Endpoints.Select(e => e.Uri).ToArray();
            var activation = auth.ActivateDevice(endpoints[0], Serial, AccessId, "app-secret-0001").Data;
            var code = auth.AuthorizeDevice(endpoints[1], AccessId, activation.ActivationId, activation.ActivationSecret).Data.Code;
            token = auth.RequestToken(endpoints[2], code, AccessId).Data.AccessToken;
        }

        public void Dispose() => server.Close();

        T Post<T>(string discoveryId, object linkData, string bearer = null)
        {
            var request = new IssLinkRequestData { DeviceSerialNumber = Serial, OemId = "0x1A", LinkData = JsonConvert.SerializeObject(linkData) };
            string reply = link.BearerPost(request, discoveryId, bearer ?? token);
            return reply == null ? default(T) : JsonConvert.DeserializeObject<T>(reply);
        }

        [Fact]
        public void AuthenticateInitiateSignRefreshAndLogout()
        {
            var session = Post<IssAuthenticateResponseData>(M1DiscoveryIds.IssAuthentication, new IssLinkData { ToolSerialNumber = Serial }).LinkData.LinkResponseContent;
            var initiate = Post<IssInitiateResponseData>(M1DiscoveryIds.IssAuthenticationInitiate, new IssLinkData { IdToken = session.IdToken, OemId = "0x1A", Vin = "1KS5K9EX0KA000123" }).LinkData;
            Assert.Equal(IssHttpStatusCode.Success, initiate.LinkResponseStatusCode);
            var sign = Post<IssSignResponseData>(M1DiscoveryIds.IssAuthenticationSign, new IssLinkData { IdToken = session.IdToken, SessionId = initiate.LinkResponseContent.SessionId, EcuChallenge = "A1B2C3" }).LinkData.LinkResponseContent;
            Assert.Equal(initiate.LinkResponseContent.SessionId, sign.SessionId);
            Assert.False(string.IsNullOrEmpty(sign.ChallengeResponse));
            var refreshed = Post<IssRefreshTokenResponseData>(M1DiscoveryIds.IssAuthenticationRefresh, new IssRefreshTokenLinkData { RefreshToken = session.RefreshToken }).LinkData.LinkResponseContent;
            Assert.NotEqual(session.IdToken, refreshed.IdToken);
            Assert.Equal(IssHttpStatusCode.Success, Post<IssLogoutResponseData>(M1DiscoveryIds.IssAuthenticationLogout, new IssLogoutLinkData { IdToken = refreshed.IdToken }).LinkData.LinkResponseStatusCode);
            var afterLogout = Post<IssInitiateResponseData>(M1DiscoveryIds.IssAuthenticationInitiate, new IssLinkData { IdToken = refreshed.IdToken, OemId = "0x1A" }).LinkData;
            Assert.Equal(IssHttpStatusCode.Unauthorized, afterLogout.LinkResponseStatusCode);
            Assert.Equal("ISS-401", afterLogout.LinkResponseContent.ErrorCode);
        }

        [Fact]
        public void UnknownBearerTokenGivesNoLink()
        {
            Assert.Null(Post<IssAuthenticateResponseData>(M1DiscoveryIds.IssAuthentication, new IssLinkData(), "not-a-token"));
        }
    }
}
