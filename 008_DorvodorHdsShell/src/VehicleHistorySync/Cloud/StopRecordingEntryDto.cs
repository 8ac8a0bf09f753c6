/*
 * Carries the RecordingFile for a stopped recording together with a creation time and an activity
 * log entry id.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class StopRecordingEntryDto
    {
        private RecordingFile recordingFile;
        private DateTime creationDate;
        private string activityLogEntryId;
        
        public RecordingFile RecordingFile { get; set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
