/*
 * Runs the window that checks for and lists OEM applications and their updates. On load it reads
 * the configuration and, on a machine not yet configured, asks for a serial number and runs the
 * SSO sign-in dialog before starting the update service; declining the serial number closes the
 * window. While the window is active it listens to the update service's check-completed and
 * app-status events, and each rebuilds the shown list from the service's AvailableApps on the
 * thread captured at construction. The key-pool command lets the user pick product keys for
 * applications lacking one, then saves the configuration.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services.Ralvomex;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View.Ralvomex;
using Dorvodor.Hds.Shell.ViewModel.Ralvomex;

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
        /// <summary>
        /// Set once any top-level application, one without a parent, reports Current; the |= keeps
        /// it true after that.
        /// </summary>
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

        /// <summary>
        /// Takes the three services from the ServiceLocator; the other constructor lets them be
        /// supplied directly.
        /// </summary>
        public RalvomexOemAppsViewModel()
            : this(ServiceLocator.GetService<IRalvomexOemAppUpdateService>(), ServiceLocator.GetService<IRalvomexConfigurationService>(), ServiceLocator.GetService<IRalvomexOemAppDiscoveryService>())
        {
        }

        public RalvomexOemAppsViewModel(IRalvomexOemAppUpdateService ralvomexOemAppUpdateService, IRalvomexConfigurationService ralvomexConfigurationService, IRalvomexOemAppDiscoveryService ralvomexOemAppDiscoveryService)
        {
            _ralvomexOemAppUpdateService = ralvomexOemAppUpdateService;
            _ralvomexConfigurationService = ralvomexConfigurationService;
            _ralvomexOemAppDiscoveryService = ralvomexOemAppDiscoveryService;
            _availableOemApps = new ObservableCollection<RalvomexApplicationModel>();
            _loadWindowCommand = new RelayCommand(LoadWindow);
            _closeWindowCommand = new RelayCommand(() => IsCloseWindow = true);
            _windowActivatedCommand = new RelayCommand(WindowActivated);
            _windowDeactivatedCommand = new RelayCommand(WindowDeactivated);
            _updateKeyPoolCommand = new RelayCommand(UpdateKeyPool);
            // SynchronizationContext.Current is captured here, so the view model must be built on
            // the UI thread for OnUiThread to marshal to it; built elsewhere it may be null, and
            // actions then run on the calling thread.
            _uiContext = System.Threading.SynchronizationContext.Current;
        }

        private readonly System.Threading.SynchronizationContext _uiContext;

        /// <summary>
        /// A machine not yet set up for Ralvomex asks for its serial number and the SSO sign-in that gives its suite;
        /// then the update agent is started.
        /// </summary>
        private void LoadWindow()
        {
            WindowTitle = Strings.CheckForUpdates;
            // The configuration is loaded before IsRalvomexConfig is asked, so the check and the
            // serial-number prompt see the stored values.
            _ralvomexConfigurationService.Load();
            // A configured machine skips the prompts; otherwise a false result from them closes
            // the window before the update service starts.
            if (!_ralvomexConfigurationService.IsRalvomexConfig() && !AskForSerialNumberAndSuite())
            {
                IsCloseWindow = true;
                return;
            }
            _ralvomexOemAppUpdateService.Start();
            ShowApps();
        }

        private bool AskForSerialNumberAndSuite()
        {
            var serialNumber = new RalvomexSerialNumberViewModel { SerialNumber = _ralvomexConfigurationService.Config.UserEnteredSerialNumber };
            // Anything but a true dialog result, or true with a null serial number, counts as
            // declined; an empty string is not null, so it is accepted and saved.
            if (DialogService.Show(serialNumber, nameof(RalvomexSerialNumberView)) != true || serialNumber.SerialNumber == null)
            {
                return false;
            }
            _ralvomexConfigurationService.Config.UserEnteredSerialNumber = serialNumber.SerialNumber;
            _ralvomexConfigurationService.Save();
            // The sign-in dialog's result is not checked: once the serial number is saved, the
            // method returns true however the sign-in ends.
            DialogService.Show(new RalvomexSsoAuthorizationViewModel(_ralvomexOemAppUpdateService, _ralvomexConfigurationService,
                ServiceLocator.GetService<IMirabexWebService>(), ServiceLocator.GetService<ILogService>()), nameof(RalvomexSsoAuthorizationView));
            return true;
        }

        private void WindowActivated()
        {
            // Handlers are attached on each activation and removed on each deactivation, so events
            // update the list only while the window is active; two activations without a
            // deactivation between them would attach each handler twice.
            _ralvomexOemAppUpdateService.CheckForUpdatesCompleted += OnCheckForUpdatesCompleted;
            _ralvomexOemAppUpdateService.AppStatusUpdated += OnAppStatusUpdated;
            // With no connection the status says the check can't be made, yet CheckForUpdates is
            // still called.
            CheckingForUpdates = _ralvomexOemAppUpdateService.Connected;
            CheckingForUpdatesStatus = CheckingForUpdates ? Strings.CheckingForUpdates : Strings.UnableToCheckForUpdates;
            _ralvomexOemAppUpdateService.CheckForUpdates();
        }

        private void WindowDeactivated()
        {
            _ralvomexOemAppUpdateService.CheckForUpdatesCompleted -= OnCheckForUpdatesCompleted;
            _ralvomexOemAppUpdateService.AppStatusUpdated -= OnAppStatusUpdated;
        }

        private readonly IRalvomexOemAppDiscoveryService _ralvomexOemAppDiscoveryService;

        /// <summary>
        /// After the agent's check, the organization's applications not yet installed are added from the discovery.
        /// </summary>
        private async void OnCheckForUpdatesCompleted(object sender, EventArgs e)
        {
            // The code after the await may continue on another thread, which is why the list
            // changes go through OnUiThread.
            await _ralvomexOemAppDiscoveryService.DiscoverAsync();
            OnUiThread(() =>
            {
                ShowApps();
                CheckingForUpdates = false;
                // UpdatesAvailable is read after ShowApps has refreshed it from NumberOfUpdates,
                // so the status matches the list just shown.
                CheckingForUpdatesStatus = UpdatesAvailable ? Strings.UpdateAvailableMessage : Strings.NoUpdatesAvailable;
            });
        }

        private void OnAppStatusUpdated(object sender, RalvomexApplicationModel app)
        {
            // Example: a top-level app reaching Current sets the flag; a child app, with ParentApp
            // set, reaching Current does not.
            _platformUpdated |= app.ParentApp == null && app.Status == Entities.Ralvomex.RalvomexApplicationStatus.Current;
            OnUiThread(ShowApps);
        }

        private void ShowApps()
        {
            // The list is cleared and refilled rather than merged, so the bound
            // ObservableCollection raises a reset and then one add per app.
            _availableOemApps.Clear();
            foreach (var app in _ralvomexOemAppUpdateService.AvailableApps)
            {
                _availableOemApps.Add(app);
            }
            // Any count above zero counts as available; zero or less does not.
            UpdatesAvailable = _ralvomexOemAppUpdateService.NumberOfUpdates > 0;
        }

        /// <summary>
        /// Offers the licence keys of each application that still needs its product key and keeps the key chosen.
        /// </summary>
        private void UpdateKeyPool()
        {
            // ToList fixes which apps get a dialog before any key is set.
            foreach (var app in _availableOemApps.Where(a => a.RegistrationKeyMissing).ToList())
            {
                // Licenses may be null; the first licence whose ProductNumber equals the app's Id
                // is offered, and an app with no matching licence is skipped.
                var license = _ralvomexConfigurationService.Config.Licenses?.FirstOrDefault(l => l.ProductNumber == app.Id);
                if (license != null)
                {
                    // The dialog gets a callback that writes the chosen key onto the app itself.
                    DialogService.Show(new RalvomexProductKeySelectViewModel(license, key => app.RegistrationKey = key), nameof(RalvomexProductKeySelectView));
                }
            }
            // The configuration is saved once after all dialogs, then the list is rebuilt.
            _ralvomexConfigurationService.Save();
            ShowApps();
        }

        /// <summary>
        /// The update service answers on its own threads; the list is changed on the thread that made the window.
        /// </summary>
        private void OnUiThread(Action action)
        {
            // With no captured context the action runs on the caller's thread.
            if (_uiContext == null)
            {
                action();
            }
            else
            {
                // Send waits until the captured context has run the action, so the event handler
                // returns only after the list is updated.
                _uiContext.Send(_ => action(), null);
            }
        }
    }
}
