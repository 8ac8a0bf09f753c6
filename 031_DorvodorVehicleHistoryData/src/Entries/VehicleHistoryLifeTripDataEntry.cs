/*
 * History entry holding life trip data as components, with id and date copied from a base entry.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryLifeTripDataEntry : VehicleHistoryEntry
    {
        public VehicleHistoryLifeTripDataEntry(VehicleHistoryEntry entry) : base(entry) { }
        public List<VehicleHistoryComponent> TripData { get; set; }
    }
}
