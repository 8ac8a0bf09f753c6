/*
 * Marks the start of a recording with only a creation time and an activity log entry id.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class StartRecordingEntryDto
    {
        private DateTime creationDate;
        private string activityLogEntryId;
        
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
