/*
 * Wraps one ReportFile with the time the entry was created and the id of its activity log entry.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class FullReportEntryDto
    {
        private ReportFile reportFile;
        private DateTime creationDate;
        private string activityLogEntryId;
        
        public ReportFile ReportFile { get; set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
