/*
 * The calls the sync and search code make on the vehicle history cloud. These cover checking
 * availability, uploading synced sessions and sending vehicle history ids to get strings back for
 * them. They also cover searching VINs by their start, listing sessions by VIN or unit number, and
 * fetching one session. Each of the four file downloads is keyed by a session identifier plus an
 * activity log entry id.
 */
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public interface IVehicleHistoryCloud
    {
        Task<bool> IsAvailableAsync();

        Task<bool> UploadAsync(IEnumerable<VehicleHistorySessionSync> sessionSyncs);

        Task<IEnumerable<string>> ComputeUnsyncedDeltaAsync(IEnumerable<string> vehicleHistoryIds);

        Task<List<VinSearchResult>> SearchVinsAsync(string vinStart);

        Task<List<SessionsSearchResult>> GetSessionsByVinAsync(string vin);

        Task<List<SessionsSearchResult>> GetSessionsByUnitNumberAsync(string unitNumber);

        Task<VehicleSessionDto> GetSessionAsync(string sessionIdentifier);

        Task<VehicleHistoryFile> DownloadStopRecordingFileAsync(string sessionIdentifier, string activityLogEntryId);

        Task<VehicleHistoryFile> DownloadTestResultRecordingFileAsync(string sessionIdentifier, string activityLogEntryId);

        Task<VehicleHistoryFile> DownloadFullReportFileAsync(string sessionIdentifier, string activityLogEntryId);

        Task<VehicleHistoryFile> DownloadTestResultReportFileAsync(string sessionIdentifier, string activityLogEntryId);
    }
}
