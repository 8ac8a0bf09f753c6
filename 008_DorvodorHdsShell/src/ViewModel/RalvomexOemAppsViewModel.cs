using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services.Ralvomex;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class RalvomexOemAppsViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Fields
        private readonly IRalvomexOemAppUpdateService _ralvomexOemAppUpdateService;
        private readonly IRalvomexConfigurationService _ralvomexConfigurationService;

        private RelayCommand _loadWindowCommand;
        private RelayCommand _closeWindowCommand;
        private RelayCommand _windowActivatedCommand;
        private RelayCommand _windowDeactivatedCommand;
        private RelayCommand _updateKeyPoolCommand;

        private bool? _isCloseWindow;
        private bool _checkingForUpdates;
        private bool _updatesAvailable;
        private string _checkingForUpdatesStatus;
        private string _windowTitle;

        readonly private ObservableCollection<RalvomexApplicationModel> _availableOemApps;
        private bool _platformUpdated;
        #endregion Fields

        #region Properties
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                if (value == _windowTitle)
                {
                    return;
                }
                _windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }

        public ObservableCollection<RalvomexApplicationModel> AvailableOemApps
        {
            get { return _availableOemApps; }
        }

        public bool? IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                if (value == _isCloseWindow)
                {
                    return;
                }
                _isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        public RelayCommand LoadWindowCommand
        {
            get { return _loadWindowCommand; }
        }

        public RelayCommand CloseWindowCommand
        {
            get { return _closeWindowCommand; }
        }

        public RelayCommand WindowActivatedCommand
        {
            get { return _windowActivatedCommand; }
        }

        public RelayCommand WindowDeactivatedCommand
        {
            get { return _windowDeactivatedCommand; }
        }

        public RelayCommand UpdateKeyPoolCommand
        {
            get { return _updateKeyPoolCommand; }
        }

        public bool CheckingForUpdates
        {
            get { return _checkingForUpdates; }
            set
            {
                if (value == _checkingForUpdates)
                {
                    return;
                }
                _checkingForUpdates = value;
                RaisePropertyChanged("CheckingForUpdates");
            }
        }

        public string CheckingForUpdatesStatus
        {
            get { return _checkingForUpdatesStatus; }
            set
            {
                if (value == _checkingForUpdatesStatus)
                {
                    return;
                }
                _checkingForUpdatesStatus = value;
                RaisePropertyChanged("CheckingForUpdatesStatus");
            }
        }

        public bool UpdatesAvailable
        {
            get { return _updatesAvailable; }
            private set
            {
                if (value == _updatesAvailable)
                {
                    return;
                }
                _updatesAvailable = value;
                RaisePropertyChanged("UpdatesAvailable");
            }
        }
        #endregion Properties
    }
}
