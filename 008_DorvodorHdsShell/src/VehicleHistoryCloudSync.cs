/*
 * Converts synced-session results fetched from the cloud into the same summary model the local
 * search uses. It adds a fourth Summary item and carries each session's visibility code. All items
 * get empty tooltip text.
 */
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using System.Linq;
using System.Threading.Tasks;

internal partial class VehicleHistoryCloudSync
{
    private readonly VehicleHistoryCloud _vehicleHistoryCloud;

    public async Task<System.Collections.Generic.List<VehicleHistorySessionSummaryModel>> GetAllSyncedSessionsFromCloud(VehicleHistoryFilterBy filterBy, string searchValue)
    {
        var cloudResults = await GetAllSyncedSessionsFromCloud_Helper(filterBy, searchValue);

        // Each result maps to four items in the fixed order VIN, Customer, Vehicle, Summary. Only
        // the Summary item has no filter category.
        return cloudResults.Select(cloudResult => new VehicleHistorySessionSummaryModel(new[]
        {
            new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.VIN,       cloudResult.VIN,         VehicleHistoryFilterBy.VIN,       ""),
            new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.Customer,  cloudResult.Client,      VehicleHistoryFilterBy.Customer,  ""),
            new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.Vehicle,   cloudResult.Store,       VehicleHistoryFilterBy.Vehicle,   ""),
            new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.Summary,   cloudResult.Summary,     null,                             ""),
        })
        {
            // SessionId and VisibilityCode are copied from the cloud result as given.
            SessionId = cloudResult.SessionId,
            VisibilityCode = cloudResult.VisibilityCode,
        }).ToList();
    }
}
