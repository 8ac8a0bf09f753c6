/*
 * Presents the vehicle-history storage service as the shell's activity log. The constructor relays
 * seven storage events with this service as the sender, and it turns the recording service's start
 * and stop events into log entries. Initialize loads the session summaries and builds
 * VehicleHistoryModels from them. Those models are rebuilt when storage reports an index change or
 * when a new session is created. Notes of the current session are kept as editable LogNoteModel
 * objects: UpdateCurrentSessionLogNotes writes back the edited ones, and
 * RevertChangesOfCurrentSession reads them again from storage. GetActivityLogForSession maps
 * stored entries to display entries through a type switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Dorvodor.Hds.Common.Services;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.IQ.Platform;
using Dorvodor.Xvds;
using Timer = System.Timers.Timer;


namespace Dorvodor.Hds.Shell.Services
{
    public class ActivityLogService : IActivityLogService
    {
        public const string ActivityLogIndexFileName = "ActivityLogIndexFile.xml";

        private const String ROOT = "ActivityLogs";
        private const String ACTIVITYLOGSESSION = "ActivityLogSessions";
        /// <summary>
        /// Format for date/time values as strings
        /// </summary>
        private const String DATETIMESTRINGFORMAT = "G";

        private readonly IModuleService moduleService;
        private readonly ISettingsService settingsService;
        private readonly IConnectionService connectionService;
        private readonly IXvdsClient xvdsClient;
        private readonly IScanVehicleService scanVehicleService;
        private readonly ILogService logService;
        private readonly IVehicleHistoryStorageService storage;

        /// <summary>
        /// Backing list of CurrentSessionLogNotes. It stays null until
        /// RevertChangesOfCurrentSession or CreateActivityLogForCurrentSession sets it, which is
        /// why UpdateCurrentSessionLogNotes guards against null.
        /// </summary>
        private List<Dorvodor.Hds.Shell.Models.LogNoteModel> logNotes;

        private string currentLogFile;

        #region XMLElement

        private XmlDocument xmlDoc;
        private XmlElement activityLogsElement;
        private EventHandler activityLogIndexFileChanged;
        private EventHandler logNoteAdded;
        private EventHandler recordingAdded;
        private EventHandler componentAdded;
        private EventHandler scannedFaultsAdded;
        private EventHandler clearFaultsAdded;
        private EventHandler faultAdded;

        #endregion

        #region Data Members

        /// <summary>
        /// Set by views. GetActivityLogForSession copies it into the storage service and stamps it
        /// on every entry it returns.
        /// </summary>
        private bool viewingCurrentSessionData = false;

        /// <summary>
        /// Starts empty, so VehicleHistoryModels is not null before Initialize.
        /// LoadVehicleHistoryModels replaces it with a whole new list instead of changing it in
        /// place.
        /// </summary>
        private List<Dorvodor.Hds.Shell.Models.VehicleHistoryModel> vehicleHistoryModels = new List<VehicleHistoryModel>();

        /// <summary>
        /// Number of attempts before timer stops waiting for application version and logs it.
        /// </summary>
        private int checkAppVersionCounter;

        private XmlElement activityLogSessionsElement;
        /// <summary>
        /// Time of the last AddStartRecording call; the RecordingStopped handler subtracts it from
        /// the current time to get the duration.
        /// </summary>
        private DateTime recordingStart;

        /// <summary>
        /// The custom add and remove accessors keep the delegates in private fields, so the
        /// storage-event lambdas in the constructor can invoke them with this service as the
        /// sender.
        /// </summary>
        public event EventHandler ActivityLogIndexFileChanged
        {
            add
            {
                this.activityLogIndexFileChanged += value;
            }
            remove
            {
                this.activityLogIndexFileChanged -= value;
            }
        }

        public event EventHandler LogNoteAdded
        {
            add
            {
                this.logNoteAdded += value;
            }
            remove
            {
                this.logNoteAdded -= value;
            }
        }

        public event EventHandler RecordingAdded
        {
            add
            {
                this.recordingAdded += value;
            }
            remove
            {
                this.recordingAdded -= value;
            }
        }

        public event EventHandler ComponentAdded
        {
            add
            {
                this.componentAdded += value;
            }
            remove
            {
                this.componentAdded -= value;
            }
        }

        public event EventHandler ScannedFaultsAdded
        {
            add
            {
                this.scannedFaultsAdded += value;
            }
            remove
            {
                this.scannedFaultsAdded -= value;
            }
        }

        public event EventHandler ClearFaultsAdded
        {
            add
            {
                this.clearFaultsAdded += value;
            }
            remove
            {
                this.clearFaultsAdded -= value;
            }
        }

        public event EventHandler FaultAdded
        {
            add
            {
                this.faultAdded += value;
            }
            remove
            {
                this.faultAdded -= value;
            }
        }

        public bool ViewingCurrentSessionData
        {
            get
            {
                return viewingCurrentSessionData;
            }
            set
            {
                viewingCurrentSessionData = value;
            }
        }

        /// <summary>
        /// Callers get the live list reference. After a reload the field points to a new list, so
        /// callers must read the property again to see it.
        /// </summary>
        public List<Models.VehicleHistoryModel> VehicleHistoryModels
        {
            get
            {
                return this.vehicleHistoryModels;
            }
            private set
            {
                this.vehicleHistoryModels = value;
            }
        }

        /// <summary>
        /// Log note model list which is the list of all the 
        /// notes that were added to the log file
        /// </summary>
        public List<LogNoteModel> CurrentSessionLogNotes
        {
            get
            {
                return logNotes;
            }
            private set
            {
                logNotes = value;
            }
        }
        #endregion

        /// <summary>
        /// The activity log is the vehicle history kept by the storage service (031): its events are passed on,
        /// and each recording's start and stop are logged.
        /// </summary>
        public ActivityLogService(IModuleService moduleService, IConnectionService connectionService, IXvdsClient xvdsClient,
            IScanVehicleService scanVehicleService, ILogService logService, IVehicleHistoryStorageService storage, IRecordingService recordingService)
        {
            this.moduleService = moduleService;
            this.connectionService = connectionService;
            this.xvdsClient = xvdsClient;
            this.scanVehicleService = scanVehicleService;
            this.logService = logService;
            this.storage = storage;
            // An index change first rebuilds VehicleHistoryModels and only then raises
            // ActivityLogIndexFileChanged, so subscribers such as the saved-report pages read the
            // new list.
            storage.ActivityLogIndexFileChanged += (s, e) => { LoadVehicleHistoryModels(); activityLogIndexFileChanged?.Invoke(this, e); };
            // The other storage events are passed on unchanged except for the sender.
            storage.LogNoteAdded += (s, e) => logNoteAdded?.Invoke(this, e);
            storage.RecordingAdded += (s, e) => recordingAdded?.Invoke(this, e);
            storage.ComponentAdded += (s, e) => componentAdded?.Invoke(this, e);
            storage.ClearFaultsAdded += (s, e) => clearFaultsAdded?.Invoke(this, e);
            storage.ScannedFaultsAdded += (s, e) => scannedFaultsAdded?.Invoke(this, e);
            storage.FaultAdded += (s, e) => faultAdded?.Invoke(this, e);
            // A start goes through AddStartRecording so recordingStart is set before the storage
            // entry is written.
            recordingService.RecordingStarted += (s, e) => AddStartRecording();
            // On stop, only the file-name part of the recording path is logged. The duration is
            // measured from recordingStart; for example, a start at 10:00:00 and a stop at
            // 10:02:30 give 00:02:30.
            recordingService.RecordingStopped += (s, e) => AddStopRecording(System.IO.Path.GetFileName(recordingService.GetRecordingFileName()), DateTime.Now - recordingStart);
        }

        public void Initialize()
        {
            // Summaries are loaded first because LoadVehicleHistoryModels reads
            // VehicleHistorySessionSummaries.
            storage.LoadSummaries();
            LoadVehicleHistoryModels();
        }

        public void AddLogNote(string logContent)
        {
            storage.AddLogNote(logContent);
            // After storage keeps the note, the list is read again from the session so the new
            // note appears. This also drops any unsaved edits in CurrentSessionLogNotes.
            RevertChangesOfCurrentSession();
        }

        /// <summary>
        /// Drops unsaved edits: the notes are read again from the current session.
        /// </summary>
        public void RevertChangesOfCurrentSession()
        {
            var session = storage.GetCurrentSession();
            // Only log-note entries of the session become models. Each model carries the session
            // id and VIN along with the entry id that UpdateCurrentSessionLogNotes uses to write
            // it back.
            CurrentSessionLogNotes = session.Entries.OfType<VehicleHistoryLogNoteEntry>().Select(n => new LogNoteModel
            {
                SessionId = session.SessionId, NoteId = n.EntryId, Vin = session.Vin, CreationDate = n.CreationDate, LogContent = n.LogNote
            }).ToList();
        }

        public void UpdateCurrentSessionLogNotes()
        {
            // A null list counts as empty. Only notes flagged Edited are written, each by its id,
            // and the flag is cleared so a second call writes nothing.
            foreach (var note in (CurrentSessionLogNotes ?? new List<LogNoteModel>()).Where(n => n.Edited))
            {
                storage.UpdateLogNote(new VehicleHistoryLogNote { Id = note.NoteId, CreationDate = note.CreationDate, Content = note.LogContent });
                note.Edited = false;
            }
        }

        public void CreateActivityLogForCurrentSession()
        {
            storage.CreateSession();
            // A new session has no notes, so the list is reset instead of read. The models are
            // rebuilt so the new session appears in VehicleHistoryModels.
            CurrentSessionLogNotes = new List<LogNoteModel>();
            LoadVehicleHistoryModels();
        }

        public void AddFullReportData(string filename) => storage.AddFullReportData(filename);

        /// <summary>
        /// Deletes one session, using the session id held in the model's Session property.
        /// </summary>
        public void DeleteActivityLog(VehicleHistoryModel vehicleHistoryModel) => storage.DeleteSession(vehicleHistoryModel.Session);

        /// <summary>
        /// Deletes every session stored for the given VIN.
        /// </summary>
        public void DeleteAllActivityLog(string vin) => storage.DeleteAllSessions(vin);

        public ActivityLogModel GetActivityLogForSession(string sessionId)
        {
            var session = storage.GetSession(sessionId);
            // Returns null for an unknown session id.
            if (session == null)
                return null;
            // The chained assignment passes the view flag to the storage service and also keeps it
            // in current, which each entry then carries as IsCurrentSessionActivityLog.
            var current = storage.ViewingCurrentSession = ViewingCurrentSessionData;
            // Entries of types that ToActivityLogEntry does not handle come back null and are
            // dropped, so LogEntries can be shorter than the session's entry list.
            return new ActivityLogModel
            {
                SessionId = session.SessionId,
                CreationDateTime = session.CreationDateTime,
                Vin = session.Vin,
                LogEntries = session.Entries.Select(e => ToActivityLogEntry(e, current)).Where(e => e != null).ToArray()
            };
        }

        public void AddStartRecording()
        {
            // The start time is kept here first; the RecordingStopped handler uses it for the
            // duration.
            recordingStart = DateTime.Now;
            storage.AddStartRecording();
        }

        public void AddStopRecording(string recordingFileName, TimeSpan duration) => storage.AddStopRecording(recordingFileName, duration);

        public void AddClearFaults(IEnumerable<IXvdsFaultCode> faultCodes) => storage.AddClearFaults(faultCodes);

        public void RebuildActivityLogIndexFile() => storage.RebuildActivityLogIndexFile();

        public void AddLifeTripData(IEnumerable<ComponentModel> components)
        {
            // Each component becomes a storage component with the same name and one datapoint per
            // trip value; the value goes into EnglishValue as it is.
            storage.AddLifeTripData(components.Select(c => new VehicleHistoryComponent(c.Name)
            {
                Datapoints = c.TripData.Select(d => new VehicleHistoryDatapoint { Description = d.Description, EnglishValue = d.Value }).ToList()
            }));
        }

        private void LoadVehicleHistoryModels()
        {
            // Copies each summary field by field into a new model. SessionId goes into Session,
            // which DeleteActivityLog later passes back to storage.
            VehicleHistoryModels = storage.VehicleHistorySessionSummaries.Select(s => new VehicleHistoryModel
            {
                Session = s.SessionId, Vin = s.Vin, CreationDate = s.CreationDate, Filename = s.Filename,
                LogNoteCount = s.LogNoteCount, RecordingCount = s.RecordingCount, Components = s.Components
            }).ToList();
        }

        private static ActivityLogEntry ToActivityLogEntry(VehicleHistoryEntry e, bool current)
        {
            // Builds the parts every entry shares: the type name as text, component descriptions
            // one per line, and faults as lines of component description, colon, fault id and
            // fault description. A null list gives null text, not an empty string.
            ActivityLogEntry Entry(ActivityLogType type, IEnumerable<VehicleHistoryComponent> components = null, IEnumerable<VehicleHistoryComponent> faults = null) =>
                new ActivityLogEntry(type.ToString(),
                    components == null ? null : string.Join(Environment.NewLine, components.Select(c => c.Description)),
                    faults == null ? null : string.Join(Environment.NewLine, faults.SelectMany(c => c.Faults.Select(f => c.Description + ": " + f.Id + " " + f.Description))))
                {
                    // Every entry carries the stored entry id and date, and whether the session
                    // being viewed is the current one.
                    ActivityLogType = type, LogActivityId = e.EntryId, CreationDateTime = e.CreationDate, IsCurrentSessionActivityLog = current
                };
            // Each case sets the Show flags that tell the view which parts to display. For
            // example, scanned components set both components and faults, and cleared faults set
            // only faults.
            switch (e)
            {
                case VehicleHistoryLogNoteEntry n: var note = Entry(ActivityLogType.LogNote); note.LogNote = n.LogNote; return note;
                case VehicleHistoryDetectedComponentsEntry d: var det = Entry(ActivityLogType.DetectedComponents, d.Components); det.ShowComponents = true; return det;
                case VehicleHistoryScannedComponentsEntry sc: var scan = Entry(ActivityLogType.ScannedComponents, sc.Components, sc.ModuleFaults); scan.ShowComponents = scan.ShowFaults = true; return scan;
                case VehicleHistoryClearFaultsEntry c: var clear = Entry(ActivityLogType.ClearFaults, null, c.ModuleFaults); clear.ShowFaults = true; return clear;
                case VehicleHistoryReceivedFaultsEntry r: var rec = Entry(ActivityLogType.ReceivedFault, null, r.ModuleFaults); rec.ShowFaults = true; return rec;
                // The report file name is null when the entry has no report attached.
                case VehicleHistoryFullReportEntry f: var rep = Entry(ActivityLogType.FullReport); rep.VehicleReportFileName = f.Report?.FileName; rep.ShowReport = true; return rep;
                case VehicleHistoryStartRecordingEntry _: return Entry(ActivityLogType.StartRecording);
                case VehicleHistoryStopRecordingEntry s:
                    var stop = Entry(ActivityLogType.StopRecording);
                    // The duration is shown as hours, minutes and seconds, for example 1 hour 5
                    // minutes 3 seconds becomes 01:05:03. The hh format holds only the hours part,
                    // so whole days are not shown.
                    stop.RecordingFileName = s.Recording?.FileName; stop.RecordingDuration = s.Recording?.Duration.ToString(@"hh\:mm\:ss"); stop.ShowRecording = true;
                    return stop;
                case VehicleHistoryLifeTripDataEntry t:
                    var trip = Entry(ActivityLogType.LifeTripData, t.TripData);
                    // Life trip data is the only case here that also sets a display type.
                    trip.ShowTripData = true; trip.DisplayType = Entities.ActivityLogDisplayType.LifeTripData;
                    return trip;
                // Any other entry type gives null, which GetActivityLogForSession filters out.
                default: return null;
            }
        }

        /// <summary>
        /// This timer waits for the application version before it logs the activity.
        /// </summary>
        private class ActivityLogServiceTimer
        {
            #region Fields
            private ActivityLogService activityLogService;
            private ActivityLogType activityLogType;
            private Timer timer;
            private int miliseconds;
            private DateTime actionStart;
            #endregion
        }
    }
}
