using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.ViewModel.Ralvomex
{
    public partial class RalvomexSerialNumberViewModel : ViewModelBase
    {
        /// <summary>
        /// Identifies where the OK command logic exists.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _closingWindowCommand;

        private bool? _isCloseWindow = null;

        /// <summary>
        /// Used by the View to cause the ViewModel to set its DialogResult.
        /// </summary>
        public bool? IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                _isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        private string _serialNumber;

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public ICommand ClosingWindowCommand
        {
            get
            {
                if (_closingWindowCommand == null)
                    _closingWindowCommand = new RelayCommand<CancelEventArgs>((e) => ClosingWindowCommandExecute(e), (e) => true);

                return _closingWindowCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new RelayCommand(() => OkCommandExecute(), () => true);

                return _okCommand; 
            }
        }

        public string ErrorText { get; private set; }

        /// <summary>
        /// A serial number is required to close with OK.
        /// </summary>
        private void OkCommandExecute()
        {
            SerialNumber = SerialNumber?.Trim();
            if (string.IsNullOrEmpty(SerialNumber))
            {
                ErrorText = Strings.SerialNumberInvalid;
                RaisePropertyChanged(nameof(ErrorText));
                return;
            }
            IsCloseWindow = true;
        }

        /// <summary>
        /// Closing the window other than by OK cancels the entry.
        /// </summary>
        private void ClosingWindowCommandExecute(CancelEventArgs e)
        {
            if (IsCloseWindow != true)
            {
                SerialNumber = null;
            }
        }
    }
}
