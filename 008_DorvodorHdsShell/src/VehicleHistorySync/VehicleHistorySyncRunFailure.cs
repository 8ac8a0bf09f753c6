/*
 * Names why a sync run could not start and maps that reason to a fixed message through a static
 * table.
 */
using System.Collections.Generic;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class VehicleHistorySyncRunFailure
	{
		public VehicleHistorySyncRunFailure(SyncRunFailureReason reason)
		{
			this.reason = reason;
		}

		public SyncRunFailureReason Reason
		{
			get
			{
				return reason;
			}
		}

		public string Message
		{
			get
			{
				// Only reasons present in reasonMessages have a message; any other value throws
				// KeyNotFoundException.
				return reasonMessages[reason];
			}
		}

		private const string LocalStorageNotFoundMessage = "local storage not found";

		private const string CloudNotAvailableMessage = "Vehicle History cloud not available";

		private static readonly Dictionary<SyncRunFailureReason, string> reasonMessages = new Dictionary<SyncRunFailureReason, string>
		{
			{ SyncRunFailureReason.LocalStorageDoesNotExist, LocalStorageNotFoundMessage },
			{ SyncRunFailureReason.CloudIsNotAvailable, CloudNotAvailableMessage }
		};

		private readonly SyncRunFailureReason reason;
	}
}
