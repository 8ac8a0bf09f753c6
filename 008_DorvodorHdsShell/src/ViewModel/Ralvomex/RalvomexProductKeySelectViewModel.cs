using System;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models.Ralvomex;

namespace Dorvodor.Hds.Shell.ViewModel.Ralvomex
{
    public partial class RalvomexProductKeySelectViewModel : ViewModelBase
    {
        /// <summary>
        /// The Ralvomex License Model
        /// </summary>
        private RalvomexLicense _license;

        /// <summary>
        /// Identifies where the copy command logic exists.
        /// </summary>
        private ICommand _copyProductKey1Command;

        /// <summary>
        /// Identifies where the copy (OEM) command logic exists.
        /// </summary>
        private ICommand _copyProductKey2Command;

        /// <summary>
        /// Identifies where the closing the dialog command logic exists.
        /// </summary>
        private ICommand _closeWindowCommand;

        /// <summary>
        /// Used by the View to cause the ViewModel to set its DialogResult.
        /// </summary>
        private bool? _isCloseWindow = null;

        /// <summary>
        /// The distance in pixels of the top of the window relative to the top of the screen.
        /// </summary>
        private double _registrationWindowTop;

        /// <summary>
        /// The distance in pixels of the left of the window relative to the left of the screen.
        /// </summary>
        private double _registrationWindowLeft;

        private Action<string> productKeyCallback;



        public ICommand CopyProductKey1Command
        {
            get
            {
                return _copyProductKey1Command;
            }
        }

        public ICommand CopyProductKey2Command
        {
            get
            {

                return _copyProductKey2Command;
            }
        }
        
        public ICommand CloseWindowCommand
        {
            get
            {
                if (_closeWindowCommand == null)
                    _closeWindowCommand = new RelayCommand(() => CloseWindowCommandExecute(), () => true);

                return _closeWindowCommand;
            }
        }

        /// <summary>
        /// Gets or sets the vertical position where the window should be placed..
        /// </summary>
        public double RegistrationWindowTop
        {
            get { return _registrationWindowTop; }
            set { _registrationWindowTop = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal position where the window should be placed.
        /// </summary>
        public double RegistrationWindowLeft
        {
            get { return _registrationWindowLeft; }
            set { _registrationWindowLeft = value; }
        }

        public Action<string> ProductKeyCallback
        {
            get { return this.productKeyCallback; }
            private set { this.productKeyCallback = value; }
        }

        public bool? IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                _isCloseWindow = value;
            }
        }

        public RalvomexLicense License
        {
            get { return _license; }
            set { _license = value; }
        }

        /// <summary>
        /// Offers the licence's keys to copy into the external registration window; the callback receives the key copied.
        /// </summary>
        public RalvomexProductKeySelectViewModel(RalvomexLicense license, Action<string> productKeyCallback)
        {
            _license = license;
            ProductKeyCallback = productKeyCallback;
            _copyProductKey1Command = new RelayCommand(() => CopyProductKey(_license.ProductKey), () => !string.IsNullOrEmpty(_license?.ProductKey));
            _copyProductKey2Command = new RelayCommand(() => CopyProductKey(_license.ProductKey2), () => !string.IsNullOrEmpty(_license?.ProductKey2));
        }

        private void CopyProductKey(string productKey)
        {
            try
            {
                Clipboard.SetText(productKey);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
            }
            ProductKeyCallback?.Invoke(productKey);
        }

        private void CloseWindowCommandExecute()
        {
            IsCloseWindow = true;
            RaisePropertyChanged(nameof(IsCloseWindow));
        }
    }
}
