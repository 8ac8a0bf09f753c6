using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The fleet seat check of this machine (its id from Helper/MachineID) against a verification URL: the seat holds when
    /// the server accepts it; when the server can't be reached, the last accepted check (FleetVerifiedTimestamp, in the past) holds for the grace period (days).
    /// </summary>
    internal static class FleetVerification
    {
        public static async Task<bool> VerifyAsync(string url, int gracePeriodDays, ISettingsService settings)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using (var response = await client.PostAsync(url, new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("machine_id", MachineId.GetMachineId()) })).ConfigureAwait(false))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }
                    settings.FleetVerifiedTimestamp = DateTime.UtcNow;
                    settings.Save();
                    return true;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                return gracePeriodDays > 0 && HoldsOffline(settings.FleetVerifiedTimestamp, gracePeriodDays);
            }
        }

        /// <summary>
        /// Offline the grace period only extends an acceptance the server gave before: never none, never one to come.
        /// </summary>
        internal static bool HoldsOffline(DateTime accepted, int gracePeriodDays)
        {
            var sinceAccepted = DateTime.UtcNow - accepted;
            return accepted != DateTime.MinValue && sinceAccepted >= TimeSpan.Zero && sinceAccepted.TotalDays <= gracePeriodDays;
        }
    }
}
