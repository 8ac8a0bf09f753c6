/*
 * History entry carrying a text log note, copying id and date from a base entry.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryLogNoteEntry : VehicleHistoryEntry
    {
        public VehicleHistoryLogNoteEntry(VehicleHistoryEntry entry) : base(entry) { }
        public string LogNote { get; set; }
    }
}
