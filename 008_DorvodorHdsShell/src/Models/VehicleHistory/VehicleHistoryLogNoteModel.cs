using System;
using Dorvodor.VehicleHistory.Data.Entries;

namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    /// <summary>
    /// A log note of the current vehicle history session, as the log notes screen lists it.
    /// </summary>
    public class VehicleHistoryLogNoteModel
    {
        public VehicleHistoryLogNoteModel(VehicleHistoryLogNoteEntry entry)
        {
            CreationDate = entry.CreationDate;
            LogNote = entry.LogNote;
        }

        public DateTime CreationDate { get; }

        public string LogNote { get; }
    }
}
