using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using TestCommand = Dorvodor.Hds.Common.Entities.TestCommand;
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

        /// <summary>
        /// Start-test loads the datapoint named in fields[2]; update success and failure report the module's answer.
        /// </summary>
        public void ParseMessage(string message)
        {
            string[] fields = XvdsClient.SplitXvdsMessage(message);
            if (fields.Length == 0 || !int.TryParse(fields[0], out int command))
            {
                return;
            }

            switch ((TestCommand)command)
            {
                case TestCommand.StartTest:
                    if (fields.Length > 2 && uint.TryParse(fields[2], out uint id))
                    {
                        Load(Module.CreateDatapoint(id));
                    }

                    break;
                case TestCommand.UpdateSuccess:
                    ErrorMessage = null;
                    previousValue = CurrentValue;
                    CurrentValue = NewValue;
                    break;
                case TestCommand.UpdateFailure:
                    ErrorMessage = fields.Length > 1 && fields[1] != string.Empty ? fields[1] : "The module did not accept the value.";
                    break;
            }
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
            NewValue = string.Empty;
            RaisePropertyChanged(string.Empty);
        }

        private void Update()
        {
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
