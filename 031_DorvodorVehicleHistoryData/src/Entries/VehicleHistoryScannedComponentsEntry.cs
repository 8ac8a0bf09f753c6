/*
 * History entry with scanned components and their module faults as separate lists; id and date
 * come from a base entry, and both lists stay null until assigned.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryScannedComponentsEntry : VehicleHistoryEntry
    {
        public VehicleHistoryScannedComponentsEntry(VehicleHistoryEntry entry) : base(entry) { }
        public List<VehicleHistoryComponent> Components { get; set; }
        public List<VehicleHistoryComponent> ModuleFaults { get; set; }
    }
}
