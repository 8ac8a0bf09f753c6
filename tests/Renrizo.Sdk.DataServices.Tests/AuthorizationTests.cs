using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Renrizo.Sdk.DataServices.Authorization;
using Renrizo.Sdk.DataServices.RepairConnect;
using Xunit;
using static Renrizo.Sdk.DataServices.Tests.RepairInfoFixture;

namespace Renrizo.Sdk.DataServices.Tests
{
    [Collection("RepairInfo")]
    public class AuthorizationTests
    {
        readonly RepairInfoFixture f;
        readonly M1AuthHttpClient auth = new M1AuthHttpClient();

        public AuthorizationTests(RepairInfoFixture fixture) { f = fixture; }

        internal static M1Response<T> Wait<T>(Action<M1HttpClientCallback<M1Response<T>>> start)
        {
            var done = new TaskCompletionSource<M1Response<T>>();
            start(r => done.SetResult(r));
            Assert.True(done.Task.Wait(10000));
            return done.Task.Result;
        }

        [Fact]
        public void DiscoveryReturnsOnlyKnownEndpointsSyncAndAsync()
        {
            var ids = new[] { M1AuthDiscoveryIds.RequestToken, "vendor/vnd.m1.no.such.endpoint.v1" };
            var sync = auth.DiscoverEndpoints(f.Base, ids);
            var async = Wait<M1DiscoveryResponse>(cb => new M1RepairConnectHttpClient().DiscoverEndpointsAsync(f.Base, ids, cb));
            Assert.True(sync.WasSuccessful);
            Assert.Equal(new[] { M1AuthDiscoveryIds.RequestToken }, sync.Data.Endpoints.Select(e => e.Name));
            Assert.Equal(sync.Data.Endpoints[0].Uri, async.Data.Endpoints.Single().Uri);
        }

        [Fact]
        public void DeviceActivationAuthorizationAndTokenAsyncWithOneUseCode()
        {
            var activation = Wait<M1ActivateResponse>(cb => auth.ActivateDeviceAsync(f.Uri(M1AuthDiscoveryIds.ActivateDevice), Serial, AccessId, Secret, cb)).Data;
            var code = Wait<M1AuthorizeResponse>(cb => auth.AuthorizeDeviceAsync(f.Uri(M1AuthDiscoveryIds.AuthorizeDevice), AccessId, activation.ActivationId, activation.ActivationSecret, cb)).Data.Code;
            var token = Wait<M1TokenResponse>(cb => auth.RequestTokenAsync(f.Uri(M1AuthDiscoveryIds.RequestToken), code, AccessId, cb));
            Assert.False(string.IsNullOrEmpty(token.Data.AccessToken));
            var again = auth.RequestToken(f.Uri(M1AuthDiscoveryIds.RequestToken), code, AccessId);
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Equal("invalid_grant", again.ErrorData.Error);
        }

        [Fact]
        public void WrongDigestSecretIsUnauthorized()
        {
            var r = auth.ActivateDevice(f.Uri(M1AuthDiscoveryIds.ActivateDevice), Serial, AccessId, "wrong-secret");
            Assert.True(r.IsUnauthorized);
            Assert.False(r.WasSuccessful);
            Assert.Null(r.Data);
            Assert.Equal("unauthorized", r.ErrorData.Error);
        }

        [Fact]
        public void NativeInstanceRegistersActivatesAuthorizesAndRefreshesOnce()
        {
            var number = auth.RegisterInstance(f.Uri(M1AuthDiscoveryIds.RegisterInstance), new M1NativeRegisterRequest("shop-pc-7", "desktop") { InstanceName = "Bay 3" }, AccessId, Secret).Data.InstanceNumber;
            var activation = auth.ActivateInstance(f.Uri(M1AuthDiscoveryIds.ActivateInstance), new M1NativeActivateRequest(number), AccessId, Secret).Data;
            string id = activation.ActivationId, secret = activation.ActivationSecret;
            var code = auth.AuthorizeInstance(f.Uri(M1AuthDiscoveryIds.AuthorizeInstance), new M1NativeAuthorizeRequest(number, AccessId), id, secret).Data.Code;
            var token = auth.RequestNativeToken(f.Uri(M1AuthDiscoveryIds.RequestNativeToken), new M1NativeTokenRequest(code, AccessId), id, secret).Data;
            var refresh = new M1NativeRefreshTokenRequest(token.RefreshToken, AccessId);
            var refreshed = auth.RequestNativeRefreshToken(f.Uri(M1AuthDiscoveryIds.RequestNativeRefreshToken), refresh, id, secret);
            Assert.NotEqual(token.AccessToken, refreshed.Data.AccessToken);
            Assert.Equal(HttpStatusCode.BadRequest, auth.RequestNativeRefreshToken(f.Uri(M1AuthDiscoveryIds.RequestNativeRefreshToken), refresh, id, secret).StatusCode);
        }

        [Fact]
        public void AccountIdentitySubscriptionAndDeviceExpiry()
        {
            var identity = auth.ReadAccountIdentity(f.Uri(M1AuthDiscoveryIds.ReadAccountIdentity), new M1AccountIdentityRequest("tech01", "pass01") { IpAddress = "10.0.0.5" }, f.Token);
            Assert.Equal("ACC-1001-U01", identity.Data.AdminSynchId);
            Assert.True(auth.ReadAccountIdentity(f.Uri(M1AuthDiscoveryIds.ReadAccountIdentity), new M1AccountIdentityRequest("tech01", "wrong"), f.Token).IsUnauthorized);
            var subscription = auth.ReadAccountSubscription(f.Uri(M1AuthDiscoveryIds.ReadAccountSubscription), new M1AccountSubscriptionRequest("ACC-1001", "RI", "10.0.0.5"), f.Token).Data;
            Assert.True(subscription.HasSubscription);
            Assert.False(subscription.HasActiveSubscription);
            Assert.Equal("Cancelled", auth.ReadDeviceSubscriptionStatus(f.Uri(M1AuthDiscoveryIds.ReadDeviceSubscriptionStatus), Serial, f.Token).Data.SubscriptionStatus);
            Assert.True(auth.GetDeviceExpirationInfo(f.Base.ToString(), AccessId, f.ActivationId, f.Token).Data.ExpectedExpirationInMinutes < 0);
        }
    }
}
