using Dorvodor.Hds.Shell.Models.VehicleHistory;
using System.Web;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud.DataBuilders.VehicleSessionBuilders
{
    /// <summary>
    /// Builds test result items from the synced session it is given.
    /// </summary>
    public class TestResultBuilder : IVehicleSessionItemConstructor
    {
        private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
    }
}
