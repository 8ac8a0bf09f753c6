using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// The vehicle history cloud through 024's client: a session under api/vehiclesessions/ID, each file its entries
    /// carry under api/vehiclesessions/ID/KIND/ENTRY, and a search of the sessions by VIN start or unit number.
    /// </summary>
    public class VehicleHistoryCloud : IVehicleHistoryCloud
    {
        private const string Sessions = "api/vehiclesessions/";
        private readonly IVehicleHistoryHttpClient client;

        public VehicleHistoryCloud(IVehicleHistoryHttpClient client)
        {
            this.client = client;
        }

        public async Task<bool> IsAvailableAsync()
        {
            try
            {
                return (await client.PingWithResponseCode())?.Succeeded == true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts each session, then each of its files still on disk; what the cloud already has (409) counts as done.
        /// </summary>
        public async Task<bool> UploadAsync(IEnumerable<VehicleHistorySessionSync> sessionSyncs)
        {
            foreach (var sync in sessionSyncs)
            {
                var dto = sync.ToDto();
                await PostOnce(dto, Sessions + dto.SessionIdentifier);
                foreach (var file in sync.Files.Where(f => File.Exists(f.FileName)))
                {
                    var upload = new VehicleHistoryFile { FileName = Path.GetFileName(file.FileName), Contents = File.ReadAllBytes(file.FileName) };
                    await PostOnce(upload, FilePath(file.Session, Kind(file.EntryType), file.ActivityLogEntryId));
                }
            }
            return true;
        }

        public async Task<IEnumerable<string>> ComputeUnsyncedDeltaAsync(IEnumerable<string> vehicleHistoryIds)
        {
            var unsynced = new List<string>();
            foreach (var id in vehicleHistoryIds)
                if ((await GetSessionAsync(id)).SessionIdentifier == null)
                    unsynced.Add(id);
            return unsynced;
        }

        public async Task<List<VinSearchResult>> SearchVinsAsync(string vinStart) =>
            (await Search("vin=" + Uri.EscapeDataString(vinStart))).GroupBy(s => s.Vin)
                .Select(g => new VinSearchResult { Vin = g.Key, CreationDate = g.Max(s => s.CreationDate) }).ToList();

        public async Task<List<SessionsSearchResult>> GetSessionsByVinAsync(string vin) =>
            (await Search("vin=" + Uri.EscapeDataString(vin))).Where(s => s.Vin == vin).Select(ToSearchResult).ToList();

        public async Task<List<SessionsSearchResult>> GetSessionsByUnitNumberAsync(string unitNumber) =>
            (await Search("unitNumber=" + Uri.EscapeDataString(unitNumber))).Select(ToSearchResult).ToList();

        public Task<VehicleSessionDto> GetSessionAsync(string sessionIdentifier) => client.SendHttpGetForAsync<VehicleSessionDto>(Sessions + sessionIdentifier);

        public Task<VehicleHistoryFile> DownloadStopRecordingFileAsync(string sessionIdentifier, string activityLogEntryId) =>
            Download(sessionIdentifier, Kind(typeof(StopRecordingEntryDto)), activityLogEntryId);

        public Task<VehicleHistoryFile> DownloadTestResultRecordingFileAsync(string sessionIdentifier, string activityLogEntryId) =>
            Download(sessionIdentifier, Kind(typeof(RecordingFile)), activityLogEntryId);

        public Task<VehicleHistoryFile> DownloadFullReportFileAsync(string sessionIdentifier, string activityLogEntryId) =>
            Download(sessionIdentifier, Kind(typeof(FullReportEntryDto)), activityLogEntryId);

        public Task<VehicleHistoryFile> DownloadTestResultReportFileAsync(string sessionIdentifier, string activityLogEntryId) =>
            Download(sessionIdentifier, Kind(typeof(ReportFile)), activityLogEntryId);

        private async Task<VehicleHistoryFile> Download(string session, string kind, string entryId)
        {
            var file = await client.SendHttpGetForAsync<VehicleHistoryFile>(FilePath(session, kind, entryId));
            return file.Contents == null ? null : file;
        }

        private async Task PostOnce<T>(T element, string path) where T : class
        {
            try
            {
                await client.SendHttpPostAsync(element, path);
            }
            catch (ConflictException)
            {
            }
        }

        private Task<List<VehicleSessionDto>> Search(string query) => client.SendHttpGetForAsync<List<VehicleSessionDto>>(Sessions + "search?" + query);

        private static SessionsSearchResult ToSearchResult(VehicleSessionDto s) => new SessionsSearchResult
        {
            Vin = s.Vin, UnitNumber = s.UnitNumber, SessionDate = s.CreationDate, Session = s.SessionIdentifier,
            Components = (s.DetectedComponentsEntries ?? new DetectedComponentsEntryDto[0]).SelectMany(e => e.DetectedComponents.Select(c => c.Name)).Distinct().ToList(),
            RecordingsCount = s.StopRecordingEntries?.Count ?? 0, ReportsCount = s.FullReportEntries?.Count ?? 0, NotesCount = s.LogNoteEntries?.Count ?? 0
        };

        private static string FilePath(string session, string kind, string entryId) => Sessions + session + "/" + kind + "/" + entryId;

        /// <summary>
        /// A test result's files are noted under the file types, the other entries' under their DTO types.
        /// </summary>
        private static string Kind(Type entryType) =>
            entryType == typeof(StopRecordingEntryDto) ? "stoprecording" : entryType == typeof(FullReportEntryDto) ? "fullreport"
            : entryType == typeof(RecordingFile) ? "testresultrecording" : "testresultreport";
    }
}
