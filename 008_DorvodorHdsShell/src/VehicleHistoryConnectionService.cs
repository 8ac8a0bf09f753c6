/*
 * Turns an encrypted exchange code into token-exchange data from the cloud history service. If the
 * sync service reports the enterprise cloud server offline, it pings first and returns early when
 * the ping fails. Otherwise it downloads the encrypted reply as plain text. Two sentinel strings
 * map to fixed outcomes, and any other reply is parsed as JSON.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Hds.VehicleHistoryApi.Client.Model;
using Dorvodor.Hds.Shell.Services;

internal class VehicleHistoryConnectionService(ISettingsService settings, IVehicleHistoryHttpClient vehicleHistoryHttpClient)
{
    private readonly ISettingsService settings = settings;
    private readonly IVehicleHistoryHttpClient _vehicleHistoryHttpClient = vehicleHistoryHttpClient;

    public async Task<GuidForTokenExchangeResult> GuidForTokenExchange(string encryptedTokenExchangeGuid)
    {
        if (!VehicleHistorySyncService.Instance.IsEnterpriseCloudServerOnline)
        {
            if (!await PingRemoteServersTestWithResponseCode())
                return GuidForTokenExchangeResult.TryingToRetrieveSharedVisibilityCode;
        }

        string str = await _vehicleHistoryHttpClient.DownloadEncrypted(new DownloadEncryptedParameters(VehicleHistorySharingConfig.GetURLForCustomerExchangeGuids, Dorvodor.Hds.Shell.Properties.Settings.Default.SessionSharingSSLCertificatePath + VehicleHistorySharingConfig.PathForEncryptedData(), "text/plain", encryptedTokenExchangeGuid));
        // The sentinels are compared exactly, including case, and are checked before parsing
        // because they are not JSON.
        if (str == "NOENTRY") return GuidForTokenExchangeResult.VehicleCodeNotFound;
        if (str == "NORECORDS") return GuidForTokenExchangeResult.NoSyncedSessionsAreAvailable;
        // A reply of JSON null deserializes to null and falls through to Unknown. Malformed JSON
        // throws out of this method.
        var data = JsonConvert.DeserializeObject<GuidForTokenExchange>(str);
        if (data != null)
        {
            return new GuidForTokenExchangeResult(data);
        }

        return GuidForTokenExchangeResult.Unknown;
    }

    private async Task<bool> PingRemoteServersTestWithResponseCode()
    {
        try
        {
            // A null response, or one where Succeeded is not true, counts as unreachable. An
            // exception is logged and also yields false.
            return (await _vehicleHistoryHttpClient.PingWithResponseCode())?.Succeeded == true;
        }
        catch (Exception ex)
        {
            Dorvodor.Hds.Shell.ServiceLocator.GetService<ILogService>().WriteError(ex);
        }
        return false;
    }
}
