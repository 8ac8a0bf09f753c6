/*
 * The sinks a sync run reports its failures to. These are session files that could not be read,
 * run-level failures and unexpected exceptions. Each kind is a sequence, so any number of writers,
 * including none, can receive it.
 */
using System.Collections.Generic;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public interface ISyncFailuresReportingConfiguration
    {
        IEnumerable<IReadFailuresWriter> ReadFailuresWriters { get; }
        IEnumerable<ISyncRunFailureWriter> ReportSyncRunFailureWriters { get; }
        IEnumerable<ISyncRunUnexpectedExceptionWriter> ReportSyncRunUnexpectedExceptionWriters { get; }
    }

    public interface ISyncRunFailureWriter
    {
        void Write(VehicleHistorySyncRunFailure failure);
    }

    public interface ISyncRunUnexpectedExceptionWriter
    {
        void Write(UnexpectedExceptionFailure failure);
    }
}
