using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;
using VehicleHistoryApi;
using Xunit;

namespace Dorvodor.Hds.VehicleHistoryApi.Client.Tests
{
    public class VehicleHistoryHttpClientTests
    {
        public class Session
        {
            public string Vin { get; set; }
            public int Entries { get; set; }
        }

        const string Token = "registration-token";
        static readonly string Url;
        static readonly VehicleHistoryApiServer Server;

        static VehicleHistoryHttpClientTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new VehicleHistoryApiServer(port, Token);
            Server.Start();
            Url = "http://127.0.0.1:" + port;
        }

        static VehicleHistoryHttpClient Client(string token = Token, string domain = null) =>
            new VehicleHistoryHttpClient(Url, new RequestMetadata(token, 2, domain, 7));

        static string NewPath() => "sessions/" + Guid.NewGuid();

        [Fact]
        public async Task PostStoresAndGetReadsBack()
        {
            var client = Client();
            var path = NewPath();
            var posted = await client.SendHttpPostAsync(new Session { Vin = "1M8GDM9AXKP042788", Entries = 3 }, path);
            var read = await client.SendHttpGetForAsync<Session>(path);
            Assert.Equal("1M8GDM9AXKP042788", posted.Vin);
            Assert.Equal(3, read.Entries);
            Assert.True(await client.IsHttpPostSuccessfulAsync(new Session(), NewPath()));
        }

        [Fact]
        public async Task PutReplacesAndDeleteRemoves()
        {
            var client = Client();
            var path = NewPath();
            await client.SendHttpPostAsync(new Session { Entries = 1 }, path);
            var put = await client.SendHttpPutAsync<Session, Session>(new Session { Entries = 2 }, path);
            Assert.Equal(2, put.Entries);
            Assert.Contains("deleted", await client.SendHttpDeleteForAsync(path));
            var gone = await client.SendHttpGetForAsync<Session>(path);
            Assert.Equal(0, gone.Entries);
        }

        [Fact]
        public async Task DownloadsFileWithItsName()
        {
            var path = "recordings/" + Guid.NewGuid();
            using (var web = new WebClient())
            {
                web.Headers.Add("Content-Type", "application/octet-stream");
                web.Headers.Add("Content-Disposition", "attachment; filename=trip.rec");
                web.Headers.Add("Authorization", "Bearer " + Token);
                web.UploadData(Url + "/" + path, new byte[] { 1, 2, 3 });
            }
            var file = await Client().SendHttpGetForAsync<VehicleHistoryFile>(path);
            Assert.Equal("trip.rec", file.FileName);
            Assert.Equal(new byte[] { 1, 2, 3 }, file.Contents);
        }

        [Fact]
        public async Task PingGivesApiVersion()
        {
            Assert.Equal(VehicleHistoryApiServer.ApiVersion, await new VehicleHistoryHttpClient(Url).GetApiVersion());
        }

        [Fact]
        public async Task SwaggerListsStoredPaths()
        {
            var client = Client();
            var path = NewPath();
            await client.SendHttpPostAsync(new Session(), path);
            Assert.Contains("/" + path, client.SendHttpGetForSwagger("swagger/v1/swagger.json"));
        }

        [Fact]
        public async Task SendsBearerAndSharingHeaders()
        {
            var domain = Guid.NewGuid().ToString();
            var path = NewPath();
            await Client(domain: domain).SendHttpPostAsync(new Session { Entries = 5 }, path);
            var headers = Server.LastRequestHeaders;
            Assert.Equal("Bearer " + Token, headers["Authorization"]);
            Assert.Equal("2", headers["SharingOption"]);
            Assert.Equal(domain, headers["DomainGuid"]);
            Assert.Equal("7", headers["ApplicationId"]);
            Assert.Equal(0, (await Client().SendHttpGetForAsync<Session>(path)).Entries);
        }

        [Fact]
        public async Task EncryptedExchangeSendsTheSharingHeaders()
        {
            var domain = Guid.NewGuid().ToString();
            await Client(domain: domain).DownloadEncrypted(new Model.DownloadEncryptedParameters(NewPath(), "missing.pfx", "text/plain", "c2VjcmV0"));
            Assert.Equal(domain, Server.LastRequestHeaders["DomainGuid"]);
        }

        [Fact]
        public async Task StatusCodesBecomeExceptions()
        {
            var client = Client();
            var path = NewPath();
            await client.SendHttpPostAsync(new Session(), path);
            await Assert.ThrowsAsync<InvalidOperationException>(() => client.SendHttpPostAsync<Session>(null, NewPath()));
            await Assert.ThrowsAsync<UnauthorizedCallException>(() => Client("wrong").SendHttpPostAsync(new Session(), NewPath()));
            await Assert.ThrowsAsync<ConflictException>(() => client.SendHttpPostAsync(new Session(), path));
            await Assert.ThrowsAsync<UnprocessableEntityException>(() => client.SendHttpPostAsync("text", NewPath()));
            await Assert.ThrowsAsync<ApiServerException>(() => Client(domain: "not-a-guid").SendHttpPostAsync(new Session(), NewPath()));
            var unexpected = await Assert.ThrowsAsync<ApiUnexpectedResponseException>(() => client.SendHttpDeleteForAsync(NewPath()));
            Assert.Equal(HttpStatusCode.NotFound, unexpected.ResponseStatusCode);
        }

        [Fact]
        public async Task SharedHttpClientPingsPostsEncryptedTextAndLosesAuthorizationOn401()
        {
            var client = new VehicleHistoryHttpClient(new System.Net.Http.HttpClient { BaseAddress = new Uri(Url) }, new RequestMetadata(Token));
            Assert.True((await client.PingWithResponseCode()).Succeeded);
            var reply = await client.DownloadEncrypted(new Model.DownloadEncryptedParameters(NewPath(), "missing.pfx", "text/plain", "c2VjcmV0"));
            Assert.Equal("c2VjcmV0", reply);
            Assert.True(client.IsAuthorized);
            client.SetRequestMetadata(new RequestMetadata("wrong"));
            await Assert.ThrowsAsync<UnauthorizedCallException>(() => client.SendHttpPostAsync(new Session(), NewPath()));
            Assert.False(client.IsAuthorized);
        }
    }
}
