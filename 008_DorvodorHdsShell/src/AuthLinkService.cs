using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using M1DiscoveryIds = MIMELOR.Authorization.M1DiscoveryIds;

/// <summary>
/// The secure gateway's authentication link (through 006's M1AuthLinkHttpClient, signed in with the M1 instance token):
/// this installation authenticates as its M1 instance, then initiates and signs an OEM session.
/// </summary>
internal class AuthLinkService : IAuthLinkService
{
    private readonly IM1AuthService authService;
    private readonly IM1SettingsService settingsService;
    private readonly Dictionary<IXvdsModule, OemConfiguration> moduleData = new Dictionary<IXvdsModule, OemConfiguration>();
    private string idToken;
    private string sessionId;
    private IssFailureResult authState;

    public AuthLinkService(IM1AuthService authService, IM1SettingsService settingsService)
    {
        this.authService = authService;
        this.settingsService = settingsService;
    }

    public bool IsReady => idToken != null;

    public OemConfiguration GetModuleData(IXvdsModule module) => moduleData.TryGetValue(module, out var configuration) ? configuration : null;

    public IssFailureResult GetAuthState() => authState;

    public void RequestAuthState(string userName, string password, Action<IssFailureResult> callback)
    {
        Task.Run(() => callback(Authenticate()));
    }

    public void RequestModuleData(IXvdsModule module, string userName, string password, string accountId, Action<DetailedIssFailureResult> callback)
    {
        Task.Run(() =>
        {
            var state = idToken == null ? Authenticate() : authState;
            if (state.Success)
                moduleData[module] = new OemConfiguration(Settings.Default.M1AuthLinkServiceUrl, null, settingsService.InstanceNumber, null, accountId);
            callback(new DetailedIssFailureResult(state.Response, state.StatusCode, state.ErrorCode, state.IssErrorDescription, state.RequestId));
        });
    }

    public void InitiateAuthLink(string userName, string password, string accountId, string deviceId, M1HttpClientCallback<M1Response<IssInitiateResponse>> callback)
    {
        Task.Run(() =>
        {
            if (idToken == null)
                Authenticate();
            var response = Post<IssInitiateResponse>(M1DiscoveryIds.IssAuthenticationInitiate, accountId, new IssLinkData { IdToken = idToken, OemId = accountId, ToolSerialNumber = deviceId });
            sessionId = response.Data?.LinkData?.LinkResponseContent?.SessionId;
            callback(response);
        });
    }

    public void SignAuthLink(string userName, string password, string challenge, M1HttpClientCallback<M1Response<IssSignResponse>> callback)
    {
        Task.Run(() => callback(Post<IssSignResponse>(M1DiscoveryIds.IssAuthenticationSign, null, new IssLinkData { IdToken = idToken, SessionId = sessionId, EcuChallenge = challenge })));
    }

    public void RequestModuleSignature(IXvdsModule module, string userName, string password, string accountId, Action<DetailedIssFailureResult> callback)
    {
        InitiateAuthLink(userName, password, GetModuleData(module)?.OemId ?? accountId, settingsService.InstanceNumber, response =>
        {
            var link = response.Data?.LinkData;
            callback(new DetailedIssFailureResult(response, link?.LinkResponseStatusCode ?? IssHttpStatusCode.Unauthorized, link?.LinkResponseContent?.ErrorCode, link?.LinkResponseContent?.ErrorDescription, null));
        });
    }

    /// <summary>
    /// Authenticates this M1 instance at the gateway and keeps its id token; the result is the auth state.
    /// </summary>
    private IssFailureResult Authenticate()
    {
        var response = Post<IssAuthenticateResponse>(M1DiscoveryIds.IssAuthentication, null, new IssLinkData { ToolSerialNumber = settingsService.InstanceNumber });
        var link = response.Data?.LinkData;
        if (link?.LinkResponseStatusCode == IssHttpStatusCode.Success)
            idToken = link.LinkResponseContent.IdToken;
        return authState = new IssFailureResult(response, link?.LinkResponseStatusCode ?? IssHttpStatusCode.Unauthorized, link?.LinkResponseContent?.ErrorCode, link?.LinkResponseContent?.ErrorDescription, null);
    }

    private M1Response<T> Post<T>(string discoveryId, string oemId, IssLinkData linkData) where T : class
    {
        if (string.IsNullOrEmpty(authService.AccessToken))
            authService.AppAuthenticate();
        var client = new MIMELOR.Authorization.M1AuthLinkHttpClient { BaseUri = new Uri(Settings.Default.M1AuthLinkServiceUrl) };
        var request = new MIMELOR.Authorization.IssLinkRequestData { DeviceSerialNumber = settingsService.InstanceNumber, OemId = oemId, LinkData = JsonConvert.SerializeObject(linkData) };
        string reply = client.BearerPost(request, discoveryId, authService.AccessToken);
        return reply == null
            ? new M1Response<T> { StatusCode = HttpStatusCode.Unauthorized }
            : new M1Response<T> { StatusCode = HttpStatusCode.Created, Data = JsonConvert.DeserializeObject<T>(reply) };
    }
}
