using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class StringCalibrationViewModel : PluginViewModel, ICalibrationViewModel
    {
        #region Attributes
        IXvdsModule calibrationModule;
        IXvdsDatapoint original;
        IXvdsDatapoint copy;
        string currentValue;

        bool showTattletale;
        string tattletaleDescription;
        bool isEcmTattletaleUnsupported;
        string tattletaleValue;
        string newValue;
        string errorMessage;
        string previousValue;

        private ICommand _cancelCommand;
        private ICommand _updateCommand;
        #endregion
        
        public IXvdsModule Module
        {
            get { return this.calibrationModule; }
            set { this.calibrationModule = value; }
        }

        #region Commands
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand UpdateCommand
        {
            get
            {
                return _updateCommand;
            }
        }
        #endregion

        public string CurrentValue
        {
            get { return this.currentValue; }
            set { this.currentValue = value; }
        }

        public bool ShowTattletale
        {
            get { return this.showTattletale; }
            set { this.showTattletale = value; }
        }

        public string TattletaleDescription
        {
            get { return this.tattletaleDescription; }
            set { this.tattletaleDescription = value; }
        }


        public string TattletaleValue
        {
            get { return this.tattletaleValue; }
            set { this.tattletaleValue = value; }
        }

        public string NewValue
        {
            get { return this.newValue; }
            set { this.newValue = value; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

    }
}
