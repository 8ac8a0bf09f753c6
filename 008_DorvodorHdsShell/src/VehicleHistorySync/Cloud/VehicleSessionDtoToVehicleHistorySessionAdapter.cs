using Dorvodor.VehicleHistory.Data;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// Converts one cloud session DTO by running each entry builder over it.
    /// </summary>
    public class VehicleSessionDtoToVehicleHistorySessionAdapter
    {
        private readonly List<VehicleHistoryEntriesBuilderBase> _activityLogEntryBuilders;
        private readonly VehicleSessionDto _vehicleSessionDto;
    }
}
