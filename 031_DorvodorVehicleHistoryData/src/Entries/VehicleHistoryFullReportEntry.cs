/*
 * History entry wrapping a full report; its id and creation date come from the base entry passed
 * in.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryFullReportEntry : VehicleHistoryEntry
    {
        public VehicleHistoryFullReportEntry(VehicleHistoryEntry entry) : base(entry) { }
        public VehicleHistoryReport Report { get; set; }
    }
}
