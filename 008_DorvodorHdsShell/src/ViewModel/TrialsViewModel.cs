using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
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
        private int? _trialDaysRemaining;
        private TrialViewResult _result;
        private bool _connectingToServer;
        #endregion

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
