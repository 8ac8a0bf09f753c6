using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Writes the failures of sync runs to a report file, one dated line each.
    /// </summary>
    public class SyncFailuresFileWriter : IReadFailuresWriter, ISyncRunFailureWriter, ISyncRunUnexpectedExceptionWriter
    {
        private readonly string reportFile;

        public SyncFailuresFileWriter(string reportFile)
        {
            this.reportFile = reportFile;
        }

        public void Write(List<VehicleHistorySessionReadFailure> failures) =>
            Append(failures.Select(f => "session " + f.Summary.SessionId + " (" + f.Summary.Filename + "): " + f.Type + ": " + f.Exception.Message));

        public void Write(VehicleHistorySyncRunFailure failure) => Append(new[] { "sync run failed: " + failure.Message });

        public void Write(UnexpectedExceptionFailure failure) => Append(new[] { "sync run failed unexpectedly: " + failure.UnexpectedException });

        private void Append(IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(reportFile));
            File.AppendAllLines(reportFile, lines.Select(l => DateTime.Now.ToString("s") + " " + l));
        }
    }
}
