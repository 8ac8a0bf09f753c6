/*
 * Marker entry for a recording start, holding only the copied id and date.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryStartRecordingEntry : VehicleHistoryEntry
    {
        public VehicleHistoryStartRecordingEntry(VehicleHistoryEntry entry) : base(entry) { }
    }
}
