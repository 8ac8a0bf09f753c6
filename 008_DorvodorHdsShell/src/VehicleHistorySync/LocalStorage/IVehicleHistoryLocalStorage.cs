/*
 * The contract for reading vehicle history from local storage. Summaries and full sessions are
 * read separately. A full read returns a result holding the loaded sessions and the per-file
 * failures side by side, so one read can report both.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage
{
    public interface IVehicleHistoryLocalStorage
    {
        bool Exists { get; }
        List<VehicleHistorySessionSummary> ReadVehicleHistorySessionSummaries();
        VehicleHistorySessionReadResult ReadVehicleHistorySessions();
    }
    
    public enum VehicleHistorySessionReadFailureType
    {
        /// <summary>
        /// FileRead and CorruptFile separate a file that could not be read from one that was read
        /// but could not be used.
        /// </summary>
        FileRead, CorruptFile
    }

    /// <summary>
    /// A session file that could not be used, with why.
    /// </summary>
    public class VehicleHistorySessionReadFailure
    {
        /// <summary>
        /// Keeps the summary of the file that failed, so the failure can be traced to its session.
        /// </summary>
        public VehicleHistorySessionReadFailure(VehicleHistorySessionSummary summary, VehicleHistorySessionReadFailureType type, Exception exception)
        {
            Summary = summary;
            Type = type;
            Exception = exception;
        }

        public VehicleHistorySessionSummary Summary { get; }
        public VehicleHistorySessionReadFailureType Type { get; }
        public Exception Exception { get; }
    }

    public class VehicleHistorySessionReadResult
    {
        /// <summary>
        /// Both lists exist from construction and are get-only; callers add to them but never
        /// replace them, so neither is null.
        /// </summary>
        public List<VehicleHistorySession> Sessions { get; } = new List<VehicleHistorySession>();
        public List<VehicleHistorySessionReadFailure> Failures { get; } = new List<VehicleHistorySessionReadFailure>();
    }
}
