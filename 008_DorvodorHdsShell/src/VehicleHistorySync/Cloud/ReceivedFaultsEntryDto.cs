using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// Record of faults received, grouped by control unit.
    /// </summary>
    public class ReceivedFaultsEntryDto
    {
        private ICollection<ReceivedFaultsComponentDto> receivedFaultsComponents;
        private DateTime creationDate;
        private string activityLogEntryId;
        /// <summary>
        /// Only code in this assembly and the JSON reader can replace this collection, while outside callers can still
        /// change its contents.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public ICollection<ReceivedFaultsComponentDto> ReceivedFaultsComponents { get; internal set; }
        public DateTime CreationDate { get; set; }
        public string ActivityLogEntryId { get; set; }
    }
}
