using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// Record of a clear-faults action, grouping the cleared faults by control unit.
    /// </summary>
    public class ClearFaultsEntryDto
    {
        private ICollection<ClearFaultsComponentDto> clearFaultsComponents;
        private DateTime creationDate;
        private string activityLogEntryId;
        /// <summary>
        /// Only code in this assembly and the JSON reader can replace the collection, though outside callers can still
        /// change its contents.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public ICollection<ClearFaultsComponentDto> ClearFaultsComponents { get; internal set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
