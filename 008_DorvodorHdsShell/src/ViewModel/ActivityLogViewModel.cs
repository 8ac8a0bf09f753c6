using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.Generic;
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

        #region Getters/Setters
        public ICommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        public string PageHeader
        {
            get
            {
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
                    _playbackService.VehicleHistoryRecord = _vehicleHistoryModel;
                }
                RaisePropertyChanged("PageHeader");
                RaisePropertyChanged("VehicleHistoryModel");
            }
        }

        private List<ActivityLogEntry> _activityLogItems;
        public List<ActivityLogEntry> ActivityLogItems
        {
            get { return _activityLogItems; }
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
