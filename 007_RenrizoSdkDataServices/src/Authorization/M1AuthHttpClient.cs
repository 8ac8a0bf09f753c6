/*
 * Wraps a set of authorization and account endpoints as HTTP calls on top of M1HttpClient. Each
 * method first picks an Authorization value. It is a digest from GenerateM1DigestAuthValue built
 * from the target URI, the method name and an id/secret pair, or a Bearer value from an access
 * token, or null. Parameters go either into a form-style UTF-8 body or, for GET, into the query
 * string. The request comes from GetRequest, which is given the body's byte count, and is stored
 * on a new typed M1Response that Execute returns with the result. The async variants put the
 * request, body and callback on an M1HttpRequestState and hand it to ExecuteAsync.
 */
namespace Renrizo.Sdk.DataServices.Authorization
{
    using System;
    using System.Net;
    using System.Text;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Declares no fields, and each call builds its own request and response objects, so calls on
    /// one instance share nothing set up here.
    /// </summary>
    public class M1AuthHttpClient : M1HttpClient
    {
        /// <summary>
        /// Binds the generic base discovery call to M1DiscoveryResponse; uri and endpoints pass
        /// through unchanged.
        /// </summary>
        public M1Response<M1DiscoveryResponse> DiscoverEndpoints(Uri uri, string[] endpoints)
        {
            return DiscoverEndpoints<M1DiscoveryResponse>(uri, endpoints);
        }

        /// <summary>
        /// Same binding as DiscoverEndpoints, but the result reaches the caller through callback
        /// rather than a return value.
        /// </summary>
        public void DiscoverEndpointsAsync(Uri uri, string[] endpoints, M1HttpClientCallback<M1Response<M1DiscoveryResponse>> callback)
        {
            DiscoverEndpointsAsync<M1DiscoveryResponse>(uri, endpoints, callback);
        }

        public M1Response<M1ActivateResponse> ActivateDevice(Uri uri, string serialNumber, string accessId, string secret)
        {
            // The digest is built from this uri and the enum name "POST", and GetRequest below
            // gets the same uri and method; changing one without the other makes the digest
            // describe a different request from the one sent.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), accessId, secret);
            // Values are inserted as given: serial "S1" with a FamilyId of 7 gives
            // "serial_number=S1&device_family_id=7".
            var request = string.Format("serial_number={0}&device_family_id={1}", serialNumber, FamilyId);
            var authContent = Encoding.UTF8.GetBytes(request);
            var result = new M1Response<M1ActivateResponse>();
            // The length passed is the UTF-8 byte count, not the string length, so a value holding
            // "é" adds two to it, not one.
            result.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            // The body bytes go to Execute separately; the request built above only knows their
            // length.
            return this.Execute<M1ActivateResponse>(result, authContent);
        }

        public void ActivateDeviceAsync(Uri uri, string serialNumber, string accessId, string secret, M1HttpClientCallback<M1Response<M1ActivateResponse>> callback)
        {
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), accessId, secret);
            var request = string.Format("serial_number={0}&device_family_id={1}", serialNumber, FamilyId);
            var authContent = Encoding.UTF8.GetBytes(request);

            // The body is kept on the state because ExecuteAsync, not this method, sends it along
            // with the request.
            var state = new M1HttpRequestState<M1Response<M1ActivateResponse>>()
            {
                Callback = callback,
                Content = authContent
            };

            state.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            this.ExecuteAsync(state);
        }

        public M1Response<M1AuthorizeResponse> AuthorizeDevice(Uri uri, string accessId, string activationId, string activationSecret)
        {
            // The digest covers the bare uri with GET, signed with the activation id and secret,
            // and is computed before the query string is appended.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.GET.ToString(), activationId, activationSecret);
            var request = string.Format("response_type=code&client_id={0}&state=test", accessId);
            
            // For an accessId of "a1" the query becomes
            // "response_type=code&client_id=a1&state=test", joined to uri with "?".
            var requestInfo = new Uri(string.Format("{0}?{1}", uri, request));
            
            var response = new M1Response<M1AuthorizeResponse>();
            // Zero length here and null content in Execute go together, since this GET sends no
            // body.
            response.Request = GetRequest(requestInfo, HttpMethods.GET, authorization, 0);

            return this.Execute<M1AuthorizeResponse>(response, null);
        }

        public void AuthorizeDeviceAsync(Uri uri, string accessId, string activationId, string activationSecret, M1HttpClientCallback<M1Response<M1AuthorizeResponse>> callback)
        {
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.GET.ToString(), activationId, activationSecret);
            var request = string.Format("response_type=code&client_id={0}&state=test", accessId);
            
            // Built the same way as in AuthorizeDevice, so the async and sync calls send the same
            // URL and digest.
            var requestInfo = new Uri(string.Format("{0}?{1}", uri, request));

            // No Content is set, matching the zero length given to GetRequest below.
            var state = new M1HttpRequestState<M1Response<M1AuthorizeResponse>>()
            {
                Callback = callback
            };

            state.Request = GetRequest(requestInfo, HttpMethods.GET, authorization, 0);
            this.ExecuteAsync(state);
        }

        public M1Response<M1TokenResponse> RequestToken(Uri uri, string authorizationCode, string accessId)
        {
            // Client id and authorization code travel only in the body; this call computes no
            // digest.
            var request = string.Format("grant_type=authorization_code&client_id={0}&code={1}", accessId, authorizationCode);
            var authContent = Encoding.UTF8.GetBytes(request);

            var response = new M1Response<M1TokenResponse>();
            // Null is passed as the authorization value, unlike the digest or Bearer calls around
            // it.
            response.Request = GetRequest(uri, HttpMethods.POST, null, authContent.Length);
            return this.Execute<M1TokenResponse>(response, authContent);
        }

        public void RequestTokenAsync(Uri uri, string authorizationCode, string accessId, M1HttpClientCallback<M1Response<M1TokenResponse>> callback)
        {
            var request = string.Format("grant_type=authorization_code&client_id={0}&code={1}", accessId, authorizationCode);
            var authContent = Encoding.UTF8.GetBytes(request);

            var state = new M1HttpRequestState<M1Response<M1TokenResponse>>()
            {
                Callback = callback,
                Content = authContent
            };

            state.Request = GetRequest(uri, HttpMethods.POST, null, authContent.Length);
            this.ExecuteAsync(state);
        }

        public M1Response<M1DeviceExpirationInfoResponse> GetDeviceExpirationInfo(string authUrl, string accessId, string activationId, string accessToken)
        {
            // The header value is the token prefixed with "Bearer ", e.g. "Bearer t1" for a token
            // "t1".
            var authorization = string.Format("Bearer {0}", accessToken);
            // For authUrl "svc", accessId "abc" and activationId "def" this gives
            // "svc/api/device/abc/v1/device/def"; with "svc/" the same URL results because no
            // extra slash is added.
            var url = new Uri(string.Format("{0}{1}api/device/{2}/v1/device/{3}",
                authUrl,
                authUrl.Trim().EndsWith("/") ? string.Empty : "/",
                accessId, 
                activationId));

            var response = new M1Response<M1DeviceExpirationInfoResponse>();
            response.Request = GetRequest(url, HttpMethods.GET, authorization, 0);

            return this.Execute<M1DeviceExpirationInfoResponse>(response, null);
        }

        /// <summary>
        /// Native App Registration
        /// 
        /// This step registers the application with the authorization server.
        /// A native application generates a registration request for each installed device.
        /// </summary>
        public M1Response<M1NativeRegisterResponse> RegisterInstance(Uri uri, M1NativeRegisterRequest requestData, string accessId, string secret)
        {
            // Signed with the access id and secret like ActivateDevice, but the body is whatever
            // ConvertToQueryString makes of requestData.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), accessId, secret);
            var request = ConvertToQueryString(requestData);
            var authContent = Encoding.UTF8.GetBytes(request);

            var result = new M1Response<M1NativeRegisterResponse>();
            result.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            return this.Execute<M1NativeRegisterResponse>(result, authContent);
        }

        /// <summary>
        /// Native App Activation
        /// </summary>
        public M1Response<M1ActivateResponse> ActivateInstance(Uri uri, M1NativeActivateRequest requestData, string accessId, string secret)
        {
            // Same steps as RegisterInstance, and it returns the same M1ActivateResponse type as
            // ActivateDevice.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), accessId, secret);
            var request = ConvertToQueryString(requestData);
            var authContent = Encoding.UTF8.GetBytes(request);

            var result = new M1Response<M1ActivateResponse>();
            result.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            return this.Execute<M1ActivateResponse>(result, authContent);
        }

        /// <summary>
        /// Native App Authorization
        /// 
        /// This step authorizes the current session of the application.  It is required to obtain an end-user 
        /// authorization code before receiving a bearer token.
        /// </summary>
        public M1Response<M1NativeAuthorizeResponse> AuthorizeInstance(Uri uri, M1NativeAuthorizeRequest requestData, string activationId, string activationSecret)
        {
            // Unlike AuthorizeDevice, this sends its parameters as a POST body, so the digest is
            // made for "POST".
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), activationId, activationSecret);
            var request = ConvertToQueryString(requestData);
            
            var authContent = Encoding.UTF8.GetBytes(request);
            
            var response = new M1Response<M1NativeAuthorizeResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            
            return this.Execute<M1NativeAuthorizeResponse>(response, authContent);
        }

        public M1Response<M1NativeTokenResponse> RequestNativeToken(Uri uri, M1NativeTokenRequest requestData, string activationId, string activationSecret)
        {
            // Unlike RequestToken, this call is digest-signed with the activation id and secret.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), activationId, activationSecret);
            var request = ConvertToQueryString(requestData);
            var authContent = Encoding.UTF8.GetBytes(request);

            var response = new M1Response<M1NativeTokenResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            return this.Execute<M1NativeTokenResponse>(response, authContent);
        }

        public M1Response<M1NativeTokenResponse> RequestNativeRefreshToken(Uri uri, M1NativeRefreshTokenRequest requestData, string activationId, string activationSecret)
        {
            // Built exactly like RequestNativeToken and parsed into the same
            // M1NativeTokenResponse; only the request type converted to the body differs.
            var authorization = GenerateM1DigestAuthValue(uri, HttpMethods.POST.ToString(), activationId, activationSecret);
            var request = ConvertToQueryString(requestData);
            var authContent = Encoding.UTF8.GetBytes(request);

            var response = new M1Response<M1NativeTokenResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);
            return this.Execute<M1NativeTokenResponse>(response, authContent);
        }

        /// <summary>
        /// Reads the identity for the account used to activate the device.
        /// </summary>
        public M1Response<M1AccountIdentityResponse> ReadAccountIdentity(Uri uri, M1AccountIdentityRequest requestData, string accessToken)
        {
            var authorization = string.Format("Bearer {0}", accessToken);
            // The id and secret sent get "_1.0" appended, so "u1" is sent as "u1_1.0". IpAddress
            // is the only other value copied here, and requestData itself is left unchanged.
            var serviceRequestData = new M1AccountIdentityRequest(requestData.UserAccessId + "_1.0"
                , requestData.UserAccessSecret + "_1.0")
            {
                IpAddress = requestData.IpAddress
            };

            // The copy with suffixed values, not the caller's requestData, is what gets converted
            // into the body.
            var request = ConvertToQueryString(serviceRequestData);
            var authContent = Encoding.UTF8.GetBytes(request);
            
            var response = new M1Response<M1AccountIdentityResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);

            return this.Execute<M1AccountIdentityResponse>(response, authContent);
        }

        /// <summary>
        /// Reads the subscription qualifications for the account used to activate the device.
        /// </summary>
        public M1Response<M1AccountSubscriptionResponse> ReadAccountSubscription(Uri uri, M1AccountSubscriptionRequest requestData, string accessToken)
        {
            var authorization = string.Format("Bearer {0}", accessToken);
            // Unlike ReadAccountIdentity, requestData is converted as given, with no values
            // rewritten.
            var request = ConvertToQueryString(requestData);
            var authContent = Encoding.UTF8.GetBytes(request);

            var response = new M1Response<M1AccountSubscriptionResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);

            return this.Execute<M1AccountSubscriptionResponse>(response, authContent);
        }

        /// <summary>
        /// Reads the status of a device
        /// </summary>
        public M1Response<M1DeviceSubscriptionStatusResponse> ReadDeviceSubscriptionStatus(Uri uri, string serialNumber, string accessToken)
        {
            var authorization = string.Format("Bearer {0}", accessToken);
            // The serial number is the whole body, inserted as given, and the Bearer token is the
            // only credential sent.
            var request = string.Format("serial_number={0}", serialNumber);
            var authContent = Encoding.UTF8.GetBytes(request);

            var response = new M1Response<M1DeviceSubscriptionStatusResponse>();
            response.Request = GetRequest(uri, HttpMethods.POST, authorization, authContent.Length);

            return this.Execute<M1DeviceSubscriptionStatusResponse>(response, authContent);
        }
    }
}
