/*
 * History entry listing detected components; the base entry's id and creation date are copied on
 * construction.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryDetectedComponentsEntry : VehicleHistoryEntry
    {
        public VehicleHistoryDetectedComponentsEntry(VehicleHistoryEntry entry) : base(entry) { }
        public List<VehicleHistoryComponent> Components { get; set; }
    }
}
