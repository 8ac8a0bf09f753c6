/*
 * Builds the session list for a VIN or unit-number search. Local summaries are filtered first.
 * When sharing is on, the cloud is asked as well, and each local session is marked as local-only
 * or also in the cloud. Sessions found only in the cloud are then added as cloud summaries.
 * SummaryModels is shared state that each search clears and refills, local first and then
 * cloud-only, while the caller gets a separate copy sorted newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public class VehicleHistorySessions
    {
        private readonly IVehicleHistoryStorageService _storageService;
        private readonly IVehicleHistoryHttpClient _vehicleHistoryCollectionClient;
        private readonly SharingOption _sharingOption;
        private readonly List<VehicleHistorySessionSummaryModel> _summaryModels = new List<VehicleHistorySessionSummaryModel>();

        public VehicleHistorySessions(IVehicleHistoryStorageService storageService, IVehicleHistoryHttpClient vehicleHistoryCollectionClient, SharingOption sharingOption)
        {
            _storageService = storageService;
            _vehicleHistoryCollectionClient = vehicleHistoryCollectionClient;
            _sharingOption = sharingOption;
        }

        public List<VehicleHistorySessionSummaryModel> SummaryModels => _summaryModels;

        /// <summary>
        /// The local sessions whose VIN starts with the text or whose unit number is it (all for none), newest first;
        /// with sharing on and a VIN or unit number given, the cloud's sessions of it too, each marked where it is kept.
        /// </summary>
        public async Task<List<VehicleHistorySessionSummaryModel>> SearchAsync(string vin, string unitNumber)
        {
            // The VIN is matched as a case-insensitive prefix, with a null VIN read as empty. The
            // unit number must match exactly, case included. An empty filter matches everything,
            // so searching "1ft" finds VIN "1FTX99".
            var local = _storageService.VehicleHistorySessionSummaries.Where(s =>
                (string.IsNullOrEmpty(vin) || (s.Vin ?? "").StartsWith(vin, StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrEmpty(unitNumber) || s.UnitNumber == unitNumber)).ToList();
            var cloud = new List<SessionsSearchResult>();
            // Only Global, Domain and User reach the cloud. A null vin searches the cloud by unit
            // number; any other vin, even an empty one, searches by VIN and ignores the unit
            // number.
            if (_sharingOption != SharingOption.None && _sharingOption != SharingOption.NoSharing && (vin != null || !string.IsNullOrEmpty(unitNumber)))
            {
                var vehicleHistoryCloud = new VehicleHistoryCloud(_vehicleHistoryCollectionClient);
                // An unavailable cloud leaves the list empty, so every local session is then
                // marked LocalStorage.
                if (await vehicleHistoryCloud.IsAvailableAsync())
                    cloud = vin == null ? await vehicleHistoryCloud.GetSessionsByUnitNumberAsync(unitNumber) : await vehicleHistoryCloud.GetSessionsByVinAsync(vin);
            }
            _summaryModels.Clear();
            // A local session counts as in the cloud when some cloud result has the same session
            // id.
            _summaryModels.AddRange(local.Select(s => new VehicleHistorySessionSummaryModel(s, cloud.Any(c => c.Session == s.SessionId) ? SessionPresence.CloudAndLocal : SessionPresence.LocalStorage)));
            _summaryModels.AddRange(cloud.Where(c => local.All(s => s.SessionId != c.Session)).Select(c => new VehicleHistorySessionSummaryModel(new VehicleHistorySessionSummary
            {
                SessionId = c.Session, Vin = c.Vin, UnitNumber = c.UnitNumber, CreationDate = c.SessionDate, Components = c.Components,
                ComponentsSummaries = c.ComponentsSummaries, LogNoteCount = c.NotesCount, RecordingCount = c.RecordingsCount, ReportCount = c.ReportsCount, IsFromCloud = true
            }, SessionPresence.Cloud)));
            // The returned list is a new sorted copy; SummaryModels keeps insertion order.
            return _summaryModels.OrderByDescending(m => m.CreationDate).ToList();
        }
    }
}
