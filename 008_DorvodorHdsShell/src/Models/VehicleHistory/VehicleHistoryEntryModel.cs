/*
 * Turns one stored vehicle history entry into display data. The constructor copies the common
 * fields and derives an action label from the entry's runtime type name. It then matches the entry
 * kind to choose which lists, texts, recording or report it holds and which Show flags to raise.
 * Properties afterwards only read these fields or join component names into text. The
 * entry-derived properties have private setters that raise PropertyChanged, whereas the Show
 * flags, DisplayType, VehicleVin and IsCurrentSession are public and change silently.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using GalaSoft.MvvmLight;
    using Dorvodor.VehicleHistory.Data;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class VehicleHistoryEntryModel : ObservableObject
    {
        #region Fields

        private bool _showReport;
        /// <summary>
        /// The constructor does not set this, so it keeps its enum default until a caller assigns
        /// it.
        /// </summary>
        private VehicleHistoryDisplayType _displayType;
        private Type _entryType;
        private VehicleHistoryRecording _recording;
        private VehicleHistoryReport _report;
        private string _testDescription;
        private string _resultDescription;
        private string _vehicleVin;
        private string _action;
        private bool _isCurrentSession;
        private VehicleHistoryChangeParameter _changeParameter;
        private List<VehicleHistoryComponent> _components;
        private List<VehicleHistoryComponent> _moduleFaults;
        private List<VehicleHistoryComponent> _tripData;
        private string _logNote;
        private readonly DateTime _creationDateTime;
        private readonly string _entryId;
        private bool _showComponents;
        private bool _showFaults;
        private bool _showRecording;
        private bool _showTripData;
        private bool _showChangeParameter;
        #endregion Fields

        /// <summary>
        /// The texts, lists and view flags of one stored entry, by its kind.
        /// </summary>
        public VehicleHistoryEntryModel(Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryEntry entry, string vehicleVin, bool isCurrentSession)
        {
            // These values are copied once, and the entry object itself is not kept.
            _creationDateTime = entry.CreationDate;
            _entryId = entry.EntryId;
            _vehicleVin = vehicleVin;
            _isCurrentSession = isCurrentSession;
            _entryType = entry.GetType();
            // Strips every occurrence of both words from the type name, so
            // VehicleHistoryLogNoteEntry becomes LogNote and VehicleHistoryClearFaultsEntry
            // becomes ClearFaults.
            _action = _entryType.Name.Replace("VehicleHistory", "").Replace("Entry", "");
            // Entry kinds not listed here keep only the common fields, with every Show flag false
            // and every list null.
            switch (entry)
            {
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryLogNoteEntry n: _logNote = n.LogNote; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryDetectedComponentsEntry d: _components = d.Components; _showComponents = true; break;
                // A scanned components entry fills both the component list and the fault list, so
                // both views turn on.
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryScannedComponentsEntry s: _components = s.Components; _moduleFaults = s.ModuleFaults; _showComponents = _showFaults = true; break;
                // Clearing faults and receiving faults both show the module fault list.
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryClearFaultsEntry c: _moduleFaults = c.ModuleFaults; _showFaults = true; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryReceivedFaultsEntry r: _moduleFaults = r.ModuleFaults; _showFaults = true; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryFullReportEntry f: _report = f.Report; _showReport = true; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryStopRecordingEntry s: _recording = s.Recording; _showRecording = true; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryLifeTripDataEntry t: _tripData = t.TripData; _showTripData = true; break;
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryChangeParameterEntry p: _changeParameter = p.ChangeParameter; _showChangeParameter = true; break;
                // A test result may carry a recording, a report, both or neither, and the two
                // flags follow which ones are present; a null TestResult leaves all four fields
                // null.
                case Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryTestResultEntry t:
                    _testDescription = t.TestResult?.TestDescription; _resultDescription = t.TestResult?.ResultDescription;
                    _recording = t.TestResult?.Recording; _report = t.TestResult?.Report; _showRecording = _recording != null; _showReport = _report != null;
                    break;
            }
        }

        #region Properties

        public VehicleHistoryDisplayType DisplayType
        {
            get { return _displayType; }
            set { _displayType = value; }
        }

        public Type EntryType
        {
            get { return _entryType; }
            set { Set(nameof(EntryType), ref _entryType, value); }
        }

        public VehicleHistoryRecording Recording
        {
            get { return _recording; }
            private set { Set(nameof(Recording), ref _recording, value); }
        }

        public VehicleHistoryReport Report
        {
            get { return _report; }
            private set { Set(nameof(Report), ref _report, value); }
        }

        public String TestDescription
        {
            get { return _testDescription; }
            private set { Set(nameof(TestDescription), ref _testDescription, value); }
        }

        public String ResultDescription
        {
            get { return _resultDescription; }
            private set { Set(nameof(ResultDescription), ref _resultDescription, value); }
        }

        public String VehicleVin
        {
            get { return _vehicleVin; }
            set { _vehicleVin = value; }
        }

        public String FaultListDescription
        {
            // Joins the names of the components with faults using a comma and a space, so A and B
            // give "A, B"; the result is empty when the entry carried no fault list.
            get { return _moduleFaults == null ? string.Empty : string.Join(", ", _moduleFaults.Select(component => component.Name)); }
        }

        public String ComponentsDetail
        {
            // Built the same way as FaultListDescription, but from the detected or scanned
            // components.
            get { return _components == null ? string.Empty : string.Join(", ", _components.Select(component => component.Name)); }
        }

        public String Action
        {
            get { return _action; }
            private set { Set(nameof(Action), ref _action, value); }
        }

        public bool IsCurrentSession
        {
            get { return _isCurrentSession; }
            set { _isCurrentSession = value; }
        }

        public VehicleHistoryChangeParameter ChangeParameter
        {
            get { return _changeParameter; }
            private set { Set(nameof(ChangeParameter), ref _changeParameter, value); }
        }

        public List<VehicleHistoryComponent> Components
        {
            get { return _components; }
            private set { Set(nameof(Components), ref _components, value); }
        }

        public List<VehicleHistoryComponent> ModuleFaults
        {
            get { return _moduleFaults; }
            private set { Set(nameof(ModuleFaults), ref _moduleFaults, value); }
        }

        public List<VehicleHistoryComponent> TripData
        {
            get { return _tripData; }
            private set { Set(nameof(TripData), ref _tripData, value); }
        }
        
        public String LogNote
        {
            get { return _logNote; }
            private set { Set(nameof(LogNote), ref _logNote, value); }
        }

        public DateTime CreationDateTime => _creationDateTime;

        public string EntryId => _entryId;

        public bool ShowReport
        {
            get { return _showReport; }
            set { _showReport = value; }
        }

        public bool ShowComponents
        {
            get { return _showComponents; }
            set { _showComponents = value; }
        }

        public bool ShowFaults
        {
            get { return _showFaults; }
            set { _showFaults = value; }
        }

        public bool ShowRecording
        {
            get { return _showRecording; }
            set { _showRecording = value; }
        }

        public bool ShowTripData
        {
            get { return _showTripData; }
            set { _showTripData = value; }
        }

        public bool ShowChangeParameter
        {
            get { return _showChangeParameter; }
            set { _showChangeParameter = value; }
        }

        /// <summary>
        /// Throws NullReferenceException unless the entry was a change parameter entry, so read it
        /// only when ShowChangeParameter is true.
        /// </summary>
        public string ChangeParameterDescription => _changeParameter.ChangeParameterDescription;

        /// <summary>
        /// Formats the duration as hours, minutes and seconds, so 1 h 5 min 9 s gives 01:05:09.
        /// Whole days are dropped, so 25 hours read 01:00:00. A recording must be present, so check
        /// ShowRecording first.
        /// </summary>
        public string RecordingDuration => _recording.Duration.ToString(@"hh\:mm\:ss");

        public string ChangeParameterOldValueWithUnit => _changeParameter.ChangeParameterOldValueWithUnit;

        public string ChangeParameterNewValueWithUnit => _changeParameter.ChangeParameterNewValueWithUnit;

        /// <summary>
        /// These test the lists' contents, unlike ShowFaults and ShowComponents, which stay true
        /// for an entry whose list is null or empty.
        /// </summary>
        public bool FaultsAvailable => ModuleFaults != null && ModuleFaults.Count > 0;
        public bool ScannedComponentsAvailable => Components != null && Components.Count > 0;

        #endregion Properties
    }
}
