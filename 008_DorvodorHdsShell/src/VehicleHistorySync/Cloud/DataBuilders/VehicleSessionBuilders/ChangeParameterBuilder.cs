using Dorvodor.Hds.Shell.Models.VehicleHistory;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud.DataBuilders.VehicleSessionBuilders
{
    /// <summary>
    /// Builds change-parameter items from the synced session it is given.
    /// </summary>
    public class ChangeParameterBuilder : IVehicleSessionItemConstructor
    {
        private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
    }
}
