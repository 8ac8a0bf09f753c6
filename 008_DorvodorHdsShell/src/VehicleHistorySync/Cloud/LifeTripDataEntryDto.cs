/*
 * Pairs a collection of LifeTripDataComponentDto items with a creation time and an activity log
 * entry id; nothing initialises the collection, so readers must allow for null.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class LifeTripDataEntryDto
    {
        private ICollection<LifeTripDataComponentDto> lifeTripDataComponents;
        private DateTime creationDate;
        private string activityLogEntryId;
        
        public ICollection<LifeTripDataComponentDto> LifeTripDataComponents { get; set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
