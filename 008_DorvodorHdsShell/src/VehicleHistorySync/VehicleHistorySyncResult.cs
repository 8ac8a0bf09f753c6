/*
 * Records how a sync run ended and passes its failures to the configured writers. A run counts as
 * able to run only when local storage existed and the cloud was available. Report sends read
 * failures, a could-not-run failure and an unexpected exception each to its own group of writers.
 * The unauthorized flag is exposed but not reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class VehicleHistorySyncResult
	{
		public VehicleHistorySyncResult(VehicleHistorySynchronizationContext synchronizationContext, IEnumerable<VehicleHistorySessionReadFailure> readFailures = null, Exception exception = null, bool isUnauthorized = false)
		{
			this.synchronizationContext = synchronizationContext;
			// Null becomes an empty array so Report can call Any without a null check.
			this.readFailures = readFailures ?? new VehicleHistorySessionReadFailure[0];
			this.exception = exception;
			this.isUnauthorized = isUnauthorized;
			syncIsAbleToRun = synchronizationContext.VehicleHistoryLocalStorageExists && synchronizationContext.IsCloudAvailable;
		}

		public Exception Exception
		{
			get
			{
				return exception;
			}
		}

		/// <summary>
		/// Hands each failure of the run to the writers configured for its kind.
		/// </summary>
		public void Report(ISyncFailuresReportingConfiguration configuration)
		{
			// Each writer gets its own list built from the failures.
			if (readFailures.Any())
				foreach (var writer in configuration.ReadFailuresWriters)
					writer.Write(readFailures.ToList());
			// Missing storage takes precedence; since the cloud is not asked without storage, both
			// flags are false in that case. The reason is always computed but used only when the
			// run could not start.
			var reason = !synchronizationContext.VehicleHistoryLocalStorageExists ? SyncRunFailureReason.LocalStorageDoesNotExist : SyncRunFailureReason.CloudIsNotAvailable;
			if (!syncIsAbleToRun)
				foreach (var writer in configuration.ReportSyncRunFailureWriters)
					writer.Write(new VehicleHistorySyncRunFailure(reason));
			if (exception != null)
				foreach (var writer in configuration.ReportSyncRunUnexpectedExceptionWriters)
					writer.Write(new UnexpectedExceptionFailure(exception));
		}

		public bool SyncIsAbleToRun
		{
			get
			{
				return syncIsAbleToRun;
			}
		}

		public bool IsUnauthorized
		{
			get
			{
				return isUnauthorized;
			}
		}

		private IEnumerable<VehicleHistorySessionReadFailure> ReadFailures
		{
			get
			{
				return readFailures;
			}
		}

		private readonly Exception exception;

		private readonly VehicleHistorySynchronizationContext synchronizationContext;

		private readonly bool syncIsAbleToRun;

		private readonly bool isUnauthorized;

		private readonly IEnumerable<VehicleHistorySessionReadFailure> readFailures;
	}
}
