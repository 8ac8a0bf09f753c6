/*
 * Shows the entries of one vehicle history session and opens what they point to. Activation loads
 * the session named by VehicleHistorySessionSummaryModel, from the cloud or from local storage. It
 * marks whether that session is the live current one and builds EntryModels; deactivation clears
 * the mark. The entry commands open a report, play a recording, or navigate to the fault,
 * component or trip data pages, each enabled only when the entry carries that data. Files are
 * located by session id and entry id, locally or from the cloud. The print command writes the
 * session to a text file and opens it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.VehicleHistory.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.VehicleHistory.Data.Entries;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class VehicleHistorySessionViewModel : ViewModelBase
    {
        private readonly IVehicleHistoryStorageService storage;
        private readonly IPlaybackService playback;
        private readonly IConnectionService connectionService;

        /// <summary>
        /// Gets ViewActivatedCommand
        /// </summary>
        public RelayCommand ViewActivatedCommand { get; }

        /// <summary>
        /// Gets ViewDeactivatedCommand
        /// </summary>
        public RelayCommand ViewDeactivatedCommand { get; }

        /// <summary>
        /// Gets the page header text.
        /// </summary>
        public string PageHeader { get; }

        /// <summary>
        /// Gets or sets the VehicleHistorySession model.
        /// </summary>
        public VehicleHistorySessionSummaryModel VehicleHistorySessionSummaryModel { get; set; }

        /// <summary>
        /// Gets the vehicle history entry view models.
        /// </summary>
        public List<VehicleHistoryEntryModel> EntryModels { get; private set; }

        /// <summary>
        /// Gets the PrintSessionReportCommand command.
        /// </summary>
        public RelayCommand PrintSessionReportCommand { get; }

        /// <summary>
        /// Gets the ShowReportCommand command.
        /// </summary>
        public RelayCommand<VehicleHistoryEntryModel> ShowReportCommand { get; }

        /// <summary>
        /// Gets the ShowRecordingCommand command.
        /// </summary>
        public RelayCommand<VehicleHistoryEntryModel> ShowRecordingCommand { get; }

        /// <summary>
        /// Gets the ShowFaultsCommand command.
        /// </summary>
        public RelayCommand<VehicleHistoryEntryModel> ShowFaultsCommand { get; }

        /// <summary>
        /// Gets the ShowComponentsCommand command.
        /// </summary>
        public RelayCommand<VehicleHistoryEntryModel> ShowComponentsCommand { get; }

        /// <summary>
        /// Gets the ShowTripDataCommand command.
        /// </summary>
        public RelayCommand<VehicleHistoryEntryModel> ShowTripDataCommand { get; }

        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private RelayCommand printSessionReportCommand;
        private RelayCommand<VehicleHistoryEntryModel> showReportCommand;
        private RelayCommand<VehicleHistoryEntryModel> showRecordingCommand;
        private RelayCommand<VehicleHistoryEntryModel> showFaultsCommand;
        private RelayCommand<VehicleHistoryEntryModel> showComponentsCommand;
        private RelayCommand<VehicleHistoryEntryModel> showTripDataCommand;
        /// <summary>
        /// Set by LoadSession. PrintSessionReport and Locate both read its id, so they depend on a
        /// session having been loaded first.
        /// </summary>
        VehicleHistorySession currentSession;
        private VehicleHistorySessionSummaryModel sessionModel;
        private List<VehicleHistoryEntryModel> entryModels;

        public VehicleHistorySessionViewModel()
        {
            storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            playback = ServiceLocator.GetService<IPlaybackService>();
            connectionService = ServiceLocator.GetService<IConnectionService>();
            PageHeader = Strings.VehicleHistory;
            ViewActivatedCommand = viewActivatedCommand = new RelayCommand(LoadSession);
            // Leaving the view clears the current-session mark that LoadSession may have set in
            // storage.
            ViewDeactivatedCommand = viewDeactivatedCommand = new RelayCommand(() => storage.ViewingCurrentSession = false);
            // Enabled only once a load has produced an entry list.
            PrintSessionReportCommand = printSessionReportCommand = new RelayCommand(PrintSessionReport, () => EntryModels != null);
            ShowReportCommand = showReportCommand = new RelayCommand<VehicleHistoryEntryModel>(async e =>
            {
                // A report from a full report entry is looked up as a full report. A report from
                // any other entry type is looked up as a test result.
                var file = await Locate(e, e.Report.FileName, e.EntryType == typeof(VehicleHistoryFullReportEntry) ? FileSource.FullReport : FileSource.TestResult, typeof(ReportFile));
                // A null result means the file was not found, so nothing opens. Otherwise,
                // Process.Start with a path opens the file in the program associated with its
                // type.
                if (file != null) Process.Start(file);
            }, e => e?.Report != null);
            ShowRecordingCommand = showRecordingCommand = new RelayCommand<VehicleHistoryEntryModel>(async e =>
            {
                // A recording from a stop recording entry is looked up under that source, and any
                // other entry's recording as a test result. The file found is handed to the
                // playback service.
                var file = await Locate(e, e.Recording.FileName, e.EntryType == typeof(VehicleHistoryStopRecordingEntry) ? FileSource.StopRecording : FileSource.TestResult, typeof(RecordingFile));
                if (file != null) playback.Start(file);
            }, e => e?.Recording != null);
            ShowFaultsCommand = showFaultsCommand = new RelayCommand<VehicleHistoryEntryModel>(e =>
            {
                var faults = ServiceLocator.GetService<INavigationService>().NavigateTo<VehicleHistoryFaultsViewModel>();
                faults.VehicleVin = e.VehicleVin;
                // Models turns a null fault list into an empty one, so the faults page always
                // receives a list.
                faults.ComponentModels = Models(e.ModuleFaults);
            }, e => e?.FaultsAvailable == true);
            ShowComponentsCommand = showComponentsCommand = new RelayCommand<VehicleHistoryEntryModel>(e =>
                ServiceLocator.GetService<INavigationService>().NavigateTo<VehicleHistoryComponentsViewModel>().ComponentModels = Models(e.Components), e => e?.ScannedComponentsAvailable == true);
            // Navigation returns the datapoint page, and Show then fills it with this entry's VIN
            // and trip components.
            ShowTripDataCommand = showTripDataCommand = new RelayCommand<VehicleHistoryEntryModel>(e =>
                ServiceLocator.GetService<INavigationService>().NavigateTo<VehicleHistoryDatapointViewModel>().Show(e.VehicleVin, Models(e.TripData)), e => e?.TripData != null);
        }

        /// <summary>
        /// The chosen session's entries, as they were logged.
        /// </summary>
        private async void LoadSession()
        {
            // Without a chosen summary there is nothing to load, and EntryModels keeps whatever it
            // held before.
            if (VehicleHistorySessionSummaryModel == null)
                return;
            // A cloud session arrives as a DTO and is adapted to the same session type that local
            // storage returns, so everything after this point treats both sources alike.
            currentSession = VehicleHistorySessionSummaryModel.IsFromCloud
                ? new VehicleSessionDtoToVehicleHistorySessionAdapter(await ServiceLocator.GetService<IVehicleHistoryCloud>().GetSessionAsync(VehicleHistorySessionSummaryModel.Session)).ToVehicleHistorySession()
                : storage.GetSession(VehicleHistorySessionSummaryModel.Session);
            // The current session is the newest one while a vehicle is connected.
            var isCurrent = storage.ViewingCurrentSession = connectionService.ConnectVehicleState == Dorvodor.Hds.Shell.Entities.ConnectVehicleState.Success
                && currentSession?.SessionId == storage.VehicleHistorySessionSummaries.LastOrDefault()?.SessionId;
            // A session that could not be loaded gives an empty list rather than null. isCurrent,
            // which is also stored in storage.ViewingCurrentSession, is passed on to the session
            // model.
            EntryModels = entryModels = currentSession == null ? new List<VehicleHistoryEntryModel>() : new VehicleHistorySessionModel(currentSession, isCurrent).Entries.ToList();
            // EntryModels has a plain private setter, so the view is notified here.
            RaisePropertyChanged(nameof(EntryModels));
        }

        /// <summary>
        /// The session as text: one line per entry, written beside the reports and opened.
        /// </summary>
        private void PrintSessionReport()
        {
            // The file is named after the session: a session id of 42 gives "Session-42.txt" in
            // the vehicle reports folder.
            var file = Path.Combine(VehicleHistoryPaths.GetInstance().VehicleReports, "Session-" + currentSession.SessionId + ".txt");
            // CreateDirectory does nothing when the folder already exists, so writing the file
            // does not fail on a missing folder.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The first line is the VIN and the session's creation time, followed by one line per
            // entry. A null report or recording adds nothing, because concatenating a null string
            // yields empty text.
            File.WriteAllLines(file, new[] { currentSession.Vin + " " + currentSession.CreationDateTime }.Concat(EntryModels.Select(e =>
                e.CreationDateTime + " " + e.Action + " " + e.LogNote + e.ComponentsDetail + " " + e.FaultListDescription + " " + e.Report?.FileName + e.Recording?.FileName)));
            Process.Start(file);
        }

        /// <summary>
        /// A null component list becomes an empty one. Each component is wrapped in its own view
        /// model.
        /// </summary>
        private static List<VehicleHistoryComponentModel> Models(List<VehicleHistoryComponent> components) =>
            (components ?? new List<VehicleHistoryComponent>()).Select(c => new VehicleHistoryComponentModel(c)).ToList();

        /// <summary>
        /// An entry's file, from the cloud when it is not here.
        /// </summary>
        internal System.Threading.Tasks.Task<string> Locate(VehicleHistoryEntryModel entry, string fileName, FileSource source, System.Type fileType) =>
            new VehicleHistoryFileLocator(ServiceLocator.GetService<IVehicleHistoryCloud>(), ServiceLocator.GetService<IVehicleHistoryFilesLocalStorage>())
                .LocateAsync(new FileLocationDetails(currentSession.SessionId, entry.EntryId, fileType, fileName), source);
    }
}
