using System.Collections.Generic;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Reads sessions through the local storage service and the collection HTTP client.
    /// </summary>
    public class VehicleHistorySessions
    {
        private readonly IVehicleHistoryStorageService _storageService;
        private readonly IVehicleHistoryHttpClient _vehicleHistoryCollectionClient;
        /// <summary>
        /// The sharing option is fixed for the lifetime of this object, since the field is
        /// readonly.
        /// </summary>
        private readonly SharingOption _sharingOption;
        /// <summary>
        /// The list reference never changes, but its contents may.
        /// </summary>
        private readonly List<VehicleHistorySessionSummaryModel> _summaryModels;
    }
}
