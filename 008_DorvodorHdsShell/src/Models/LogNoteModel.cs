/*
 * Holds one log note's text with its session, VIN, creation date and edited flag.
 */
using System;

namespace Dorvodor.Hds.Shell.Models
{
    public class LogNoteModel
    {
        public string SessionId { get; set; }
        public string NoteId { get; set; }
        public string Vin { get; set; }
        public DateTime CreationDate { get; set; }
        public string LogContent { get; set; }
        public bool Edited { get; set; }
    }
}
