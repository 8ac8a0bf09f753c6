/*
 * History entry for a recording stop, carrying the recording; id and date are copied from a base
 * entry.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryStopRecordingEntry : VehicleHistoryEntry
    {
        public VehicleHistoryStopRecordingEntry(VehicleHistoryEntry entry) : base(entry) { }
        public VehicleHistoryRecording Recording { get; set; }
    }
}
