
/*
 * Records, for one sync run, whether local storage existed and whether the cloud was available;
 * VehicleHistorySyncResult derives from these whether the run could start.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	/// <summary>
	/// A default instance has both flags false, which reads as missing storage.
	/// </summary>
	public readonly struct VehicleHistorySynchronizationContext
	{
		public VehicleHistorySynchronizationContext(bool vehicleHistoryLocalStorageExists, bool isCloudAvailable)
		{
			this.vehicleHistoryLocalStorageExists = vehicleHistoryLocalStorageExists;
			this.isCloudAvailable = isCloudAvailable;
		}

		public bool VehicleHistoryLocalStorageExists
		{
			get
			{
				return vehicleHistoryLocalStorageExists;
			}
		}

		public bool IsCloudAvailable
		{
			get
			{
				return isCloudAvailable;
			}
		}

		private readonly bool vehicleHistoryLocalStorageExists;

		private readonly bool isCloudAvailable;
	}
}
