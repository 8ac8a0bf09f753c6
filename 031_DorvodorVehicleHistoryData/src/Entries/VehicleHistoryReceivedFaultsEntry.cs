/*
 * History entry for received module faults; construction copies only id and creation date from a
 * base entry.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryReceivedFaultsEntry : VehicleHistoryEntry
    {
        public VehicleHistoryReceivedFaultsEntry(VehicleHistoryEntry entry) : base(entry) { }
        public List<VehicleHistoryComponent> ModuleFaults { get; set; }
    }
}
