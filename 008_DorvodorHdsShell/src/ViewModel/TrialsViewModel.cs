/*
 * Drives the trial window: on activation it fetches the remaining trial days from the web service
 * on a worker thread, then refreshes the title, message and status texts. Quit, Register and Try
 * each store a TrialViewResult and close the window through IsCloseWindow, and the caller reads
 * Result afterwards. Try is enabled only while days remain.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class TrialsViewModel : ViewModelBase
    {
        private readonly ICylatoWebService _cylatoWebService;

        #region Fields
        private ICommand _quitCommand;
        private ICommand _registerCommand;
        private ICommand _tryCommand;
        private ICommand _viewActivatedCommand;

        private bool? _isCloseWindow;
        /// <summary>
        /// Null means the count is unknown, as before loading or when the service returns null;
        /// each text property reads it.
        /// </summary>
        private int? _trialDaysRemaining;
        private TrialViewResult _result;
        private bool _connectingToServer;
        #endregion

        public TrialsViewModel(ICylatoWebService cylatoWebService)
        {
            _cylatoWebService = cylatoWebService;
            _quitCommand = new RelayCommand(() => Close(TrialViewResult.None));
            _registerCommand = new RelayCommand(() => Close(TrialViewResult.Register));
            // The lifted comparison makes null > 0 false, so Try stays disabled until a positive
            // count arrives.
            _tryCommand = new RelayCommand(() => Close(TrialViewResult.Try), () => _trialDaysRemaining > 0);
            _viewActivatedCommand = new RelayCommand(async () => await LoadTrialDaysAsync());
        }

        /// <summary>
        /// Asks the server for this machine's trial days; none when it can't be reached.
        /// </summary>
        internal async Task LoadTrialDaysAsync()
        {
            ConnectingToServer = true;
            // Task.Run keeps the web call off the UI thread; the await resumes on the captured
            // context, so the notifications below are raised there.
            _trialDaysRemaining = await Task.Run(() => _cylatoWebService.GetTrialDaysRemaining());
            ConnectingToServer = false;
            RaisePropertyChanged(nameof(Message));
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(TrialStatus));
        }

        private void Close(TrialViewResult result)
        {
            _result = result;
            // The result is stored before closing, so it is final when the close notification
            // reaches the view.
            IsCloseWindow = true;
        }

        /// <summary>
        /// The trial days left, or why there are none.
        /// </summary>
        public string TrialStatus
        {
            get
            {
                // Example: null gives the needs-internet text, 0 or -3 the expired text, 1 the
                // singular text, and 5 the formatted count.
                if (_trialDaysRemaining == null) return Strings.TrialRequiresInternetConnection;
                if (_trialDaysRemaining <= 0) return Strings.TrialExpired;
                return _trialDaysRemaining == 1 ? Strings.TrialOneDayRemaining : string.Format(Strings.TrialDaysRemaining, _trialDaysRemaining);
            }
        }

        #region Properties
        public bool ConnectingToServer
        {
            get { return _connectingToServer; }
            set
            {
                if (value != _connectingToServer)
                {
                    _connectingToServer = value;
                    RaisePropertyChanged("ConnectingToServer");
                }
            }
        }

        public ICommand QuitCommand
        {
            get { return _quitCommand; }
        }

        public ICommand RegisterCommand
        {
            get { return _registerCommand; }
        }

        public ICommand TryCommand
        {
            get { return _tryCommand; }
        }

        public ICommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        /// <summary>
        /// A null or non-positive count gives the upgrade prompt.
        /// </summary>
        public string Message { get {return _trialDaysRemaining > 0 ? "Try Now?" : "Upgrade Now?"; } }

        public TrialViewResult Result
        {
            get { return _result; }
        }

        public string Title { get { return _trialDaysRemaining > 0 ? "Please try using DorvoDor Technician RALVOMEX Edition before you purchase."  : "A paid license is required to use DorvoDor OEM Diagnostic Software."; } }

        public bool? IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                if (value != _isCloseWindow)
                {
                    _isCloseWindow = value;
                    RaisePropertyChanged("IsCloseWindow");
                }
            }
        }
        #endregion
    }
}
