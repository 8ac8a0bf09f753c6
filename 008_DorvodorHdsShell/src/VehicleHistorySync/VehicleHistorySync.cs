using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class VehicleHistorySync
	{
		private readonly int batchSize;

		private readonly int retryLimit;

		private readonly IVehicleHistoryLocalStorage localStorage;

		private readonly IVehicleHistoryCloud cloud;
	}
}
