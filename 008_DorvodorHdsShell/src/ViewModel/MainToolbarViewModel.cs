using System.Windows.Input;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Toolbar state for connection, recording, playback, VIN and unit number.
    /// CalibrationsViewModel reads Connected to decide whether programming can start.
    /// </summary>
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

        public ICommand HomeCommand { get; }
        public ICommand DisconnectCommand { get; }
        public ICommand ShowSettingsCommand { get; }
        public ICommand VehicleHistoryCommand { get; }
        public ICommand ShowOemAppsCommand { get; }
        public ICommand ShowRepairConnectCommand { get; }
        public ICommand ShowTechKnowNewsCommand { get; }
        public ICommand ShowLogNotesCommand { get; }
        public ICommand StartRecordingCommand { get; }
        public ICommand StopRecordingCommand { get; }
        public ICommand PausePlaybackCommand { get; }
        public ICommand ResumePlaybackCommand { get; }
        public ICommand StartPlaybackCommand { get; }
        public ICommand EditUnitNumberCommand { get; }
        public ICommand CopyVinCommand { get; }
        public bool EditUnitNumberAllowed { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Read only. CalibrationsViewModel's ProgramCommand requires this to be true.
        /// </summary>
        public bool Connected { get; }
        private bool HasConnection { get; }
        public string ConnectionStatusText { get; }
        public bool IsStartRecordingButtonVisible { get; }
        public bool IsStopRecordingButtonVisible { get; }
        public bool IsResumePlaybackButtonVisible { get; }
        public bool IsPausePlaybackButtonVisible { get; }
        public bool VehicleHistoryCloudSharing { get; set; }
        public bool VehicleHistoryCloudAvailable { get; set; }
        public bool IsStartPlaybackButtonVisible { get; }
        public string PlaybackElapsedTime { get; }
        public bool ShowTechKnowNews { get; }
        public bool ShowLogNotes { get; }
        public string RecordingElapsedTime { get; set; }
        public bool IsRepairConnectSupported { get; }
        public string UnitNumber { get; set; }
        public bool CollectUnitNumber { get; set; }
        public bool ShowUnitNumber { get; }
        public bool ShowVin { get; set; }
        private bool VinEdited { get; set; }
        public string Vin { get; set; }
        public bool VinIsValid { get; private set; }
        public string VehicleManufacturer { get; set; }
        public string VehicleModelYear { get; set; }
    }
}
