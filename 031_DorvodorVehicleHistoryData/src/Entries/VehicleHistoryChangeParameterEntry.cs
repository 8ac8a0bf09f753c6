/*
 * History entry carrying a parameter change, built from a base entry whose id and date it copies.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryChangeParameterEntry : VehicleHistoryEntry
    {
        public VehicleHistoryChangeParameterEntry(VehicleHistoryEntry entry) : base(entry) { }
        public VehicleHistoryChangeParameter ChangeParameter { get; set; }
    }
}
