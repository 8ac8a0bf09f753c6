/*
 * Summarizes one vehicle history session for display: its VIN, creation date, session id, file
 * name, component names, counts of log notes and recordings, and whether it is archived, together
 * with a command that opens its activity log.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.Models
{
    public class VehicleHistoryModel
    {
        private ICommand _viewActivityLogCommand = null;
        private int _logNoteCount = 0;
        private int _recordingCount = 0;
        private string _filename = "";
        private string _vin;
        private string _modelYear;
        private string _make;
        private System.DateTime _creationDate;
        private string _sessionId;
        private List<string> _components;
        private int _count;

        /// <summary>
        /// This command and the text, model year and make properties are get-only auto properties,
        /// so only a constructor could assign them.
        /// </summary>
        public ICommand ViewActivityLogCommand { get; }
        public int LogNoteCount { get; set; }
        public string LogNoteCountText { get; }
        public int RecordingCount { get; set; }
        public string RecordingCountText { get; }
        public string Filename { get; set; }
        public string Vin { get; set; }
        public System.DateTime CreationDate { get; set; }
        public string Session { get; set; }
        public List<string> Components { get; set; }
        public string ModelYear { get; }
        public string Make { get; }
        public int Count { get; set; }
        public bool IsArchived { get; set; }
    }
}
