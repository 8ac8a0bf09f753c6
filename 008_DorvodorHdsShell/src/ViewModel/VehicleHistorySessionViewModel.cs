using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.VehicleHistory.Data;
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// View model for one vehicle history session: its summary, entries, and commands to open each
    /// entry's report, recording, faults, components or trip data.
    /// </summary>
    public class VehicleHistorySessionViewModel : ViewModelBase
    {
        /// <summary>
        /// Storage loads saved sessions; playback runs recordings.
        /// </summary>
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
        /// Session loaded from storage that the summary and entry models were built from.
        /// </summary>
        VehicleHistorySession currentSession;
        private VehicleHistorySessionSummaryModel sessionModel;
        private List<VehicleHistoryEntryModel> entryModels;
    }
}
