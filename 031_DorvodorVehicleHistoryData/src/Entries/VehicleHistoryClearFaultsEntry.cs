/*
 * History entry holding module faults for a clear-faults event, copying id and date from a base
 * entry.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryClearFaultsEntry : VehicleHistoryEntry
    {
        public VehicleHistoryClearFaultsEntry(VehicleHistoryEntry entry) : base(entry) {  }
        public List<VehicleHistoryComponent> ModuleFaults { get; set; }
    }
}
