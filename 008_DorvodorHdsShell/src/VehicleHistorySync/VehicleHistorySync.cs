/*
 * Uploads to the cloud the local vehicle history sessions it lacks. SynchronizeAsync checks
 * storage and cloud, reads every local session, asks the cloud for the missing IDs and sends only
 * those in batches through UploadBatchAsync. Errors inside the try come back as a
 * VehicleHistorySyncResult rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class VehicleHistorySync
	{
		private readonly int batchSize;

		private readonly int retryLimit;

		private readonly IVehicleHistoryLocalStorage localStorage;

		private readonly IVehicleHistoryCloud cloud;

		public VehicleHistorySync(IVehicleHistoryLocalStorage localStorage, IVehicleHistoryCloud cloud, int batchSize, int retryLimit)
		{
			this.localStorage = localStorage;
			this.cloud = cloud;
			this.batchSize = batchSize;
			this.retryLimit = retryLimit;
		}

		/// <summary>
		/// Uploads the local sessions the cloud does not have yet, batchSize at a time, each batch tried up to
		/// retryLimit times. A refused registration ends the run as unauthorized.
		/// </summary>
		public async Task<VehicleHistorySyncResult> SynchronizeAsync()
		{
			var exists = localStorage.Exists;
			// The cloud is only asked when local storage exists; otherwise the context also
			// records it as unavailable.
			var context = new VehicleHistorySynchronizationContext(exists, exists && await cloud.IsAvailableAsync());
			if (!context.VehicleHistoryLocalStorageExists || !context.IsCloudAvailable)
				return new VehicleHistorySyncResult(context);
			var read = localStorage.ReadVehicleHistorySessions();
			try
			{
				var unsynced = new HashSet<string>(await cloud.ComputeUnsyncedDeltaAsync(read.Sessions.Select(s => s.SessionId)));
				var syncs = read.Sessions.Where(s => unsynced.Contains(s.SessionId)).Select(s => new VehicleHistorySessionSync(s)).ToList();
				// A batch that still fails after all attempts throws and skips the remaining
				// batches. Example: 25 sessions with batchSize 10 upload as 10, 10, then 5.
				for (var i = 0; i < syncs.Count; i += batchSize)
					await UploadBatchAsync(syncs.Skip(i).Take(batchSize).ToList());
				return new VehicleHistorySyncResult(context, read.Failures);
			}
			catch (UnauthorizedCallException)
			{
				return new VehicleHistorySyncResult(context, read.Failures, null, true);
			}
			catch (Exception ex)
			{
				return new VehicleHistorySyncResult(context, read.Failures, ex);
			}
		}

		/// <summary>
		/// A false return or any exception other than UnauthorizedCallException counts as a failed
		/// attempt. UnauthorizedCallException leaves at once.
		/// </summary>
		private async Task UploadBatchAsync(List<VehicleHistorySessionSync> batch)
		{
			Exception last = null;
			for (var attempt = 0; attempt < retryLimit; attempt++)
			{
				try
				{
					if (await cloud.UploadAsync(batch))
						return;
				}
				catch (Exception ex) when (!(ex is UnauthorizedCallException))
				{
					last = ex;
				}
			}
			// The last caught exception, if any, becomes the inner exception; with retryLimit 0
			// the loop never runs and there is none.
			throw new InvalidOperationException("Upload of " + batch.Count + " vehicle history sessions failed after " + retryLimit + " attempts", last);
		}
	}
}
