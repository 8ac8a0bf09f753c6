/*
 * Bundles the writers that VehicleHistorySyncResult.Report sends failures to, one group per kind:
 * session read failures, a run that could not start, and an unexpected exception. Every writer in
 * a group gets the failure, and the sequences are stored as given, not copied.
 */
using System.Collections.Generic;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class SyncFailuresReportingConfiguration : ISyncFailuresReportingConfiguration
	{
		public SyncFailuresReportingConfiguration(IEnumerable<IReadFailuresWriter> readFailuresWriters, IEnumerable<ISyncRunFailureWriter> reportSyncRunFailureWriters, IEnumerable<ISyncRunUnexpectedExceptionWriter> reportSyncRunUnexpectedExceptionWriters)
		{
			ReadFailuresWriters = readFailuresWriters;
			ReportSyncRunFailureWriters = reportSyncRunFailureWriters;
			ReportSyncRunUnexpectedExceptionWriters = reportSyncRunUnexpectedExceptionWriters;
		}

		public IEnumerable<IReadFailuresWriter> ReadFailuresWriters { get; }

		public IEnumerable<ISyncRunFailureWriter> ReportSyncRunFailureWriters { get; }

		public IEnumerable<ISyncRunUnexpectedExceptionWriter> ReportSyncRunUnexpectedExceptionWriters { get; }
	}
}
