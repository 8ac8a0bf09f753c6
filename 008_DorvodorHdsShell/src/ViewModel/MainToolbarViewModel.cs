/*
 * Backs the main toolbar. It offers commands that navigate, send notification messages, control
 * recording and playback, disconnect and copy the VIN, plus flags that decide which buttons show.
 * Its state is driven by the service events subscribed in the constructor: connection state,
 * recording, playback, VIN and unit number changes. Many flags are computed straight from the
 * services, so those handlers raise PropertyChanged with an empty name and every binding reads its
 * value again. The recording start button needs a connection with playback stopped, and the
 * playback start button needs no connection, so the two are never offered together.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class MainToolbarViewModel : ViewModelBase
    {
        private readonly IVehicleHistoryStorageService _vehicleHistoryStorageService;
        private readonly IConnectionService _connectionService;
        private readonly IModuleService _moduleService;
        private readonly IRecordingService _recordingService;
        private readonly ISettingsService _settingsService;
        private readonly IXvdsClient _xvdsClient;
        private readonly IPlaybackService _playbackService;
        private readonly INavigationService _navigationService;
        private readonly IGuiExtensionService _guiExtensionService;
        private readonly ILogService _logService;
        private ICommand _homeCommand;
        private ICommand _disconnectCommand;
        private ICommand _showSettingsCommand;
        private ICommand _vehicleHistoryCommand;
        private ICommand _showOemAppsCommand;
        private ICommand _showRepairConnectCommand;
        private ICommand _showTechKnowNewsCommand;
        private ICommand _showLogNotesCommand;
        private ICommand _startRecordingCommand;
        private ICommand _stopRecordingCommand;
        private ICommand _pausePlaybackCommand;
        private ICommand _resumePlaybackCommand;
        private ICommand _startPlaybackCommand;
        private ICommand _editUnitNumberCommand;
        private ICommand _copyVinCommand;
        private string _recordingElapsedTime;
        private string _unitNumber;
        private string _vin;
        private string _vehicleManufacturer;
        private string _vehicleModelYear;
        private bool _editUnitNumberAllowed;
        private bool _enabled;
        private bool _connected;
        private bool _vehicleHistoryCloudSharing;
        private bool _vehicleHistoryCloudAvailable;
        private bool _collectUnitNumber;
        private ConnectionState _cloudConnectionState;
        private bool _showVin;
        private bool _vinEdited;
        private bool _vinIsValid;

        public MainToolbarViewModel()
        {
            _vehicleHistoryStorageService = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            _connectionService = ServiceLocator.GetService<IConnectionService>();
            _moduleService = ServiceLocator.GetService<IModuleService>();
            _recordingService = ServiceLocator.GetService<IRecordingService>();
            _settingsService = ServiceLocator.GetService<ISettingsService>();
            _xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            _playbackService = ServiceLocator.GetService<IPlaybackService>();
            _navigationService = ServiceLocator.GetService<INavigationService>();
            _guiExtensionService = ServiceLocator.GetService<IGuiExtensionService>();
            _logService = ServiceLocator.GetService<ILogService>();
            _enabled = true;

            _connectionService.ConnectVehicleStateChanged += (s, e) =>
            {
                // Only a Success state counts as connected. Any other state clears _connected, and
                // with it every flag derived from it.
                _connected = e.State == ConnectVehicleState.Success;
                // An empty property name tells bindings that all properties may have changed.
                RaisePropertyChanged(string.Empty);
            };
            _recordingService.RecordingStarted += (s, e) => RaisePropertyChanged(string.Empty);
            _recordingService.RecordingStopped += (s, e) => RaisePropertyChanged(string.Empty);
            // ElapsedTime is taken as seconds and formatted as hh:mm:ss, e.g. 3725 gives
            // "01:02:05".
            _recordingService.ElapsedTimeChanged += (s, e) => RecordingElapsedTime = TimeSpan.FromSeconds(_recordingService.ElapsedTime).ToString(@"hh\:mm\:ss");
            _playbackService.PlaybackStateChanged += (s, e) => RaisePropertyChanged(string.Empty);
            // On each tick only the playback clock is read again, not the whole toolbar.
            _playbackService.PlaybackTimerTick += (s, e) => RaisePropertyChanged(nameof(PlaybackElapsedTime));
            // Setting Vin through its setter also updates VinIsValid and ShowVin.
            _moduleService.VinChanged += (s, e) => Vin = _moduleService.Vin;
            _moduleService.UnitNumberChanged += (s, e) => UnitNumber = _moduleService.UnitNumber;
        }

        public ICommand HomeCommand => _homeCommand ?? (_homeCommand = new RelayCommand(() => MessengerInstance.Send(new NotificationMessage(NotificationTokens.ShowHomeView))));
        /// <summary>
        /// Disconnect is offered only while connected and while no test is running through the GUI
        /// extension service.
        /// </summary>
        public ICommand DisconnectCommand => _disconnectCommand ?? (_disconnectCommand = new RelayCommand(() => _connectionService.BeginDisconnect(), () => Connected && !_guiExtensionService.TestRunning));
        public ICommand ShowSettingsCommand => _showSettingsCommand ?? (_showSettingsCommand = new RelayCommand(() => MessengerInstance.Send(new NotificationMessage(NotificationTokens.ShowSettingsView))));
        public ICommand VehicleHistoryCommand => _vehicleHistoryCommand ?? (_vehicleHistoryCommand = new RelayCommand(() => _navigationService.NavigateTo<VehicleHistoryVehicleViewModel>()));
        public ICommand ShowOemAppsCommand => _showOemAppsCommand ?? (_showOemAppsCommand = new RelayCommand(() => MessengerInstance.Send(new NotificationMessage(NotificationTokens.ShowOemAppsView))));
        public ICommand ShowRepairConnectCommand => _showRepairConnectCommand ?? (_showRepairConnectCommand = new RelayCommand(() => MessengerInstance.Send(new NotificationMessage(NotificationTokens.ShowRepairConnectView))));
        /// <summary>
        /// Opens the configured news URL. ShowTechKnowNews hides the button when that setting is
        /// empty.
        /// </summary>
        public ICommand ShowTechKnowNewsCommand => _showTechKnowNewsCommand ?? (_showTechKnowNewsCommand = new RelayCommand(() => Process.Start(Properties.Settings.Default.TechKnowNewsUrl)));
        public ICommand ShowLogNotesCommand => _showLogNotesCommand ?? (_showLogNotesCommand = new RelayCommand(() => _navigationService.NavigateTo<LogNotesViewModel>()));
        public ICommand StartRecordingCommand => _startRecordingCommand ?? (_startRecordingCommand = new RelayCommand(() => _recordingService.StartRecording()));
        public ICommand StopRecordingCommand => _stopRecordingCommand ?? (_stopRecordingCommand = new RelayCommand(() => _recordingService.StopRecording()));
        public ICommand PausePlaybackCommand => _pausePlaybackCommand ?? (_pausePlaybackCommand = new RelayCommand(() => _playbackService.Pause()));
        public ICommand ResumePlaybackCommand => _resumePlaybackCommand ?? (_resumePlaybackCommand = new RelayCommand(() => _playbackService.Resume()));
        public ICommand StartPlaybackCommand => _startPlaybackCommand ?? (_startPlaybackCommand = new RelayCommand(StartPlayback));
        public ICommand EditUnitNumberCommand => _editUnitNumberCommand ?? (_editUnitNumberCommand = new RelayCommand(() => _navigationService.NavigateTo<VehicleIdViewModel>(), () => EditUnitNumberAllowed));
        /// <summary>
        /// A null VIN is copied as an empty string.
        /// </summary>
        public ICommand CopyVinCommand => _copyVinCommand ?? (_copyVinCommand = new RelayCommand(() => Clipboard.SetText(Vin ?? string.Empty)));
        public bool EditUnitNumberAllowed { get => _editUnitNumberAllowed; set => Set(ref _editUnitNumberAllowed, value); }
        public bool Enabled { get => _enabled; set => Set(ref _enabled, value); }
        public bool Connected => _connected;
        /// <summary>
        /// Connected to a vehicle and not playing back or paused, which is the only state in which
        /// recording can start.
        /// </summary>
        private bool HasConnection => _connected && _playbackService.IsStopped;
        public string ConnectionStatusText => _connected ? Strings.ConnectedToolbar : Strings.DisconnectedToolbar;
        public bool IsStartRecordingButtonVisible => HasConnection && !_recordingService.IsRecording;
        public bool IsStopRecordingButtonVisible => _recordingService.IsRecording;
        public bool IsResumePlaybackButtonVisible => _playbackService.IsPaused;
        public bool IsPausePlaybackButtonVisible => _playbackService.IsPlaying;
        public bool VehicleHistoryCloudSharing { get => _vehicleHistoryCloudSharing; set => Set(ref _vehicleHistoryCloudSharing, value); }
        public bool VehicleHistoryCloudAvailable { get => _vehicleHistoryCloudAvailable; set => Set(ref _vehicleHistoryCloudAvailable, value); }
        public bool IsStartPlaybackButtonVisible => !_connected && _playbackService.IsStopped;
        /// <summary>
        /// The gap between the playback timestamps is in milliseconds and clamped at zero, e.g.
        /// 90500 gives "00:01:30".
        /// </summary>
        public string PlaybackElapsedTime => TimeSpan.FromMilliseconds(Math.Max(0, _playbackService.CurrentTimestamp - _playbackService.StartTimestamp)).ToString(@"hh\:mm\:ss");
        public bool ShowTechKnowNews => !string.IsNullOrEmpty(Properties.Settings.Default.TechKnowNewsUrl);
        public bool ShowLogNotes => _connected;
        public string RecordingElapsedTime { get => _recordingElapsedTime; set => Set(ref _recordingElapsedTime, value); }
        public bool IsRepairConnectSupported => _connected;
        public string UnitNumber { get => _unitNumber; set => Set(ref _unitNumber, value); }
        public bool CollectUnitNumber { get => _collectUnitNumber; set => Set(ref _collectUnitNumber, value); }
        /// <summary>
        /// Needs both a connection and the CollectUnitNumber setting. The local CollectUnitNumber
        /// property plays no part here.
        /// </summary>
        public bool ShowUnitNumber => _connected && _settingsService.CollectUnitNumber;
        public bool ShowVin { get => _showVin; set => Set(ref _showVin, value); }
        private bool VinEdited { get => _vinEdited; set => _vinEdited = value; }
        public string Vin
        {
            get => _vin;
            set
            {
                // Set returns true only when the value actually changed, so assigning the same VIN
                // again leaves VinIsValid and ShowVin untouched.
                if (Set(ref _vin, value))
                {
                    // Any VIN check status other than Valid makes VinIsValid false. ShowVin turns
                    // false for a null or empty VIN.
                    VinIsValid = Dorvodor.Vehicle.Vin.CheckIsValid(value) == Dorvodor.Vehicle.VinCheckStatus.Valid;
                    ShowVin = !string.IsNullOrEmpty(value);
                }
            }
        }
        public bool VinIsValid { get => _vinIsValid; private set => Set(ref _vinIsValid, value); }
        public string VehicleManufacturer { get => _vehicleManufacturer; set => Set(ref _vehicleManufacturer, value); }
        public string VehicleModelYear { get => _vehicleModelYear; set => Set(ref _vehicleModelYear, value); }

        /// <summary>
        /// Asks for a recording file and plays it back.
        /// </summary>
        private void StartPlayback()
        {
            // The dialog opens in the folder of the recording service's file name and lists every
            // file type.
            var dialog = new OpenFileDialog { Filter = "Recordings|*.*", InitialDirectory = Path.GetDirectoryName(_recordingService.GetRecordingFileName() ?? string.Empty) };
            // ShowDialog returns a nullable bool, and only true (a file was picked) starts
            // playback. Playback starts before the message to enter playback mode is sent.
            if (dialog.ShowDialog() == true)
            {
                _playbackService.Start(dialog.FileName);
                MessengerInstance.Send(new NotificationMessage(NotificationTokens.EnterPlaybackMode));
            }
        }
    }
}
