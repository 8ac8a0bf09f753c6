/*
 * Drives the activity log page for one vehicle history record: when the view activates it loads
 * the log entries of that record's session, and per-entry commands open the vehicle report, play
 * the recording, or expand the entry's faults, scanned components or trip data in its row. The
 * services come from the ServiceLocator at construction. Setting VehicleHistoryModel also hands
 * the record to the playback service and refreshes the page header, which shows the VIN or a note
 * for archived data. Each command is enabled only when its entry's matching flag is true.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.VehicleHistory.Data;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class ActivityLogViewModel : ViewModelBase
    {
        private readonly IActivityLogService _activityLogService;
        private readonly IConnectionService _connectionService;

        #region Commands
        private ICommand _viewActivatedCommand;
        private RelayCommand<ActivityLogEntry> _showReportCommand;
        private RelayCommand<ActivityLogEntry> _showRecordingCommand;
        private RelayCommand<ActivityLogEntry> _showFaultsCommand;
        private RelayCommand<ActivityLogEntry> _showComponentsCommand;
        private RelayCommand<ActivityLogEntry> _showTripDataCommand;
        #endregion

        private IPlaybackService _playbackService;

        public ActivityLogViewModel()
        {
            _activityLogService = ServiceLocator.GetService<IActivityLogService>();
            _connectionService = ServiceLocator.GetService<IConnectionService>();
            _playbackService = ServiceLocator.GetService<IPlaybackService>();
            _viewActivatedCommand = new RelayCommand(ViewActivated);
            // The null-conditional checks turn a null parameter into false, so every command stays
            // disabled until bound to an entry. The report path is the reports folder joined with
            // the entry's file name, unless that name is already rooted.
            _showReportCommand = new RelayCommand<ActivityLogEntry>(e => Open(VehicleHistoryPaths.GetInstance().VehicleReports, e.VehicleReportFileName), e => e?.ShowReport == true);
            _showRecordingCommand = new RelayCommand<ActivityLogEntry>(ShowRecording, e => e?.ShowRecording == true);
            _showFaultsCommand = new RelayCommand<ActivityLogEntry>(e => Show(e, ActivityLogDisplayType.Faults), e => e?.FaultsAvailable == true);
            _showComponentsCommand = new RelayCommand<ActivityLogEntry>(e => Show(e, ActivityLogDisplayType.Components), e => e?.ScannedComponentsAvailable == true);
            _showTripDataCommand = new RelayCommand<ActivityLogEntry>(e => Show(e, ActivityLogDisplayType.LifeTripData), e => e?.ShowTripData == true);
        }

        /// <summary>
        /// Null until a vehicle history record has been set.
        /// </summary>
        public string VIN => _vehicleHistoryModel?.Vin;

        /// <summary>
        /// The entries of the chosen session, as they were logged.
        /// </summary>
        private void ViewActivated()
        {
            _activityLogService.ViewingCurrentSessionData = false;
            // With no record, or when the service finds no log, the list becomes empty rather than
            // null, so bindings always get a list.
            var log = _vehicleHistoryModel == null ? null : _activityLogService.GetActivityLogForSession(_vehicleHistoryModel.Session);
            ActivityLogItems = log?.LogEntries.ToList() ?? new List<ActivityLogEntry>();
        }

        /// <summary>
        /// Plays a recording back from the recordings folder.
        /// </summary>
        private void ShowRecording(ActivityLogEntry entry)
        {
            // A null recordings folder becomes an empty string, so Path.Combine yields the bare
            // file name, resolved against the working directory; a rooted RecordingFileName is
            // returned by Path.Combine unchanged.
            _playbackService.Start(Path.Combine(VehicleHistoryPaths.GetInstance().VehicleRecordings ?? "", entry.RecordingFileName));
        }

        /// <summary>
        /// Shows the entry's faults, components or trip data in its row (again: hides them).
        /// </summary>
        private void Show(ActivityLogEntry entry, ActivityLogDisplayType type)
        {
            // Example: an entry showing Faults that gets Faults again switches to None; one
            // showing Components that gets Faults switches to Faults, so each entry shows at most
            // one panel.
            entry.DisplayType = entry.DisplayType == type ? ActivityLogDisplayType.None : type;
            // Assigning a copy makes the setter raise ActivityLogItems, so bound rows read their
            // display type again; the copy holds the same entry objects.
            ActivityLogItems = ActivityLogItems.ToList();
        }

        private static void Open(string folder, string fileName)
        {
            // Process.Start hands the path to the shell, which opens it with the program tied to
            // its extension; a rooted file name is used as is, otherwise it is joined to the
            // folder, with a null folder treated as empty.
            Process.Start(Path.IsPathRooted(fileName) ? fileName : Path.Combine(folder ?? "", fileName));
        }

        #region Getters/Setters
        public ICommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        public string PageHeader
        {
            get
            {
                // Archived records show a fixed note in place of the VIN.
                if (_vehicleHistoryModel != null && _vehicleHistoryModel.IsArchived)
                {
                    return "viewing archived vehicle data";
                }
                else
                {
                    return VIN;
                }
            }
        }

        private VehicleHistoryModel _vehicleHistoryModel;
        public VehicleHistoryModel VehicleHistoryModel
        {
            get { return _vehicleHistoryModel; }
            set
            {
                _vehicleHistoryModel = value;
                if (_vehicleHistoryModel != null)
                {
                    // Only a non-null record reaches the playback service; setting null leaves the
                    // service holding the previous record.
                    _playbackService.VehicleHistoryRecord = _vehicleHistoryModel;
                }
                // PageHeader is computed from the record, so its change is raised here too.
                RaisePropertyChanged("PageHeader");
                RaisePropertyChanged("VehicleHistoryModel");
            }
        }

        private List<ActivityLogEntry> _activityLogItems;
        public List<ActivityLogEntry> ActivityLogItems
        {
            get { return _activityLogItems; }
            // The list is replaced only by activation and by Show.
            private set
            {
                _activityLogItems = value;
                RaisePropertyChanged("ActivityLogItems");
            }
        }

        public RelayCommand<ActivityLogEntry> ShowReportCommand
        {
            get { return _showReportCommand; }
        }
        public RelayCommand<ActivityLogEntry> ShowRecordingCommand
        {
            get { return _showRecordingCommand; }
        }
        public RelayCommand<ActivityLogEntry> ShowFaultsCommand
        {
            get { return _showFaultsCommand; }
        }
        public RelayCommand<ActivityLogEntry> ShowComponentsCommand
        {
            get { return _showComponentsCommand; }
        }
        public RelayCommand<ActivityLogEntry> ShowTripDataCommand
        {
            get { return _showTripDataCommand; }
        }
        #endregion
    }
}
