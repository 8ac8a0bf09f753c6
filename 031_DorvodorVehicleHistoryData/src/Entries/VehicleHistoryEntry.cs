/*
 * Base history entry with an id and creation date; the copy constructor takes only those two
 * fields and throws on a null entry.
 */
using System;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryEntry
    {
        public VehicleHistoryEntry() { }

        public VehicleHistoryEntry(VehicleHistoryEntry entry)
        {
            this.EntryId = entry.EntryId;
            this.CreationDate = entry.CreationDate;
        }

        public string EntryId { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
