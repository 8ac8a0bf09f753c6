/*
 * Carries one free-text log note together with its activity log entry id and creation time.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class LogNoteEntryDto
    {
        private string logNote;
        private string activityLogEntryId;
        private DateTime creationDate;
        public string LogNote { get; set; }
        public string ActivityLogEntryId { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
