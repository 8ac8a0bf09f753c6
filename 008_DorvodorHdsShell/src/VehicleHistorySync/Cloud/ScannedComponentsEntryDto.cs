/*
 * Carries one scan result: the scanned components and, separately, the faults grouped by
 * component, both collections null until set, plus creation time and activity log entry id.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ScannedComponentsEntryDto
    {
        private ICollection<ScannedComponentDto> scannedComponents;
        private ICollection<ScannedFaultsComponentDto> scannedFaultsComponents;
        private DateTime creationDate;
        private string activityLogEntryId;
        
        public ICollection<ScannedComponentDto> ScannedComponents { get; set; }
        public ICollection<ScannedFaultsComponentDto> ScannedFaultsComponents { get; set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
