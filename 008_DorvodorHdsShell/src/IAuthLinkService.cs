/*
 * Contract for OEM authorization. It covers a readiness flag, reading and requesting module data
 * and signatures, querying auth state, and the auth-link initiate and sign calls. Request methods
 * report back through callbacks, while GetModuleData and GetAuthState return their answer
 * directly.
 */
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Dorvodor.Xvds;
using System;

internal interface IAuthLinkService
{
    bool IsReady { get; }

    OemConfiguration GetModuleData(IXvdsModule module);

    void RequestModuleData(IXvdsModule module, string userName, string password, string accountId, Action<DetailedIssFailureResult> callback);

    IssFailureResult GetAuthState();

    void RequestAuthState(string userName, string password, Action<IssFailureResult> callback);

    void InitiateAuthLink(string userName, string password, string accountId, string deviceId, M1HttpClientCallback<M1Response<IssInitiateResponse>> callback);

    void SignAuthLink(string userName, string password, string challenge, M1HttpClientCallback<M1Response<IssSignResponse>> callback);

    void RequestModuleSignature(IXvdsModule module, string userName, string password, string accountId, Action<DetailedIssFailureResult> callback);
}
