/*
 * Pairs a collection of DetectedComponentDto items with a creation time and an activity log entry
 * id; the collection stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class DetectedComponentsEntryDto
    {
        private ICollection<DetectedComponentDto> detectedComponents;
        private DateTime creationDate;
        private string activityLogEntryId;

        public ICollection<DetectedComponentDto> DetectedComponents { get; set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
