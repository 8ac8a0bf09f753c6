/*
 * Handles a text calibration exchange with a module: Load shows the datapoint's current value and
 * clears the entry, Update sends the trimmed new text with code 0, and Cancel answers with code 1
 * and an empty string. ParseMessage hands the module's message to ParseCalibrationMessage with
 * Load and two callbacks; on success the entered text becomes the shown current value and the old
 * one is kept in previousValue. Module must be set before ParseMessage or either command runs.
 */
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Common.Entities;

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

        public StringCalibrationViewModel()
        {
            _updateCommand = new RelayCommand(Update);
            _cancelCommand = new RelayCommand(Cancel);
        }

        public void ParseMessage(string message)
        {
            // On success CurrentValue takes NewValue as typed, while the module was sent the
            // trimmed text: "  ABC " is sent as "ABC" but shown with its spaces. None of these
            // callbacks raise a notification.
            ParseCalibrationMessage(message, Module, Load, () => { ErrorMessage = null; previousValue = CurrentValue; CurrentValue = NewValue; }, text => ErrorMessage = text);
        }

        private void Cancel()
        {
            Module.SendMessageResponse(1, string.Empty);
        }

        private void Load(IXvdsDatapoint datapoint)
        {
            original = copy = datapoint;
            original.UpdateAttributes(DatapointAttributes.All);
            CurrentValue = previousValue = original.Value;
            // NewValue starts empty on each load, so Update refuses until something is typed.
            NewValue = string.Empty;
            // An empty property name tells bindings that every property changed, since the plain
            // setters raise nothing.
            RaisePropertyChanged(string.Empty);
        }

        private void Update()
        {
            // Whitespace-only text counts as empty: nothing is sent and only the error text is
            // announced.
            if (string.IsNullOrWhiteSpace(NewValue))
            {
                ErrorMessage = "Enter a value.";
                RaisePropertyChanged(nameof(ErrorMessage));
                return;
            }

            ErrorMessage = null;
            Module.SendMessageResponse(0, NewValue.Trim());
        }
    }
}
