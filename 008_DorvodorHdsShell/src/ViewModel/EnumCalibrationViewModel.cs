/*
 * Lets the user pick a new value for an enumerated datapoint during a calibration exchange with a
 * module. ParseMessage hands the module's message to ParseCalibrationMessage together with Load, a
 * success callback and an error callback; Load fills the choice list from the datapoint's
 * enumerations and preselects the current value. Update answers the module with the chosen item's
 * Id and code 0, Cancel with code 1 and an empty string. Module must be set before ParseMessage or
 * either command runs.
 */
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class EnumCalibrationViewModel : PluginViewModel, ICalibrationViewModel
    {
        #region Attributes
        IXvdsDatapoint original;
        /// <summary>
        /// After Load both fields refer to the same datapoint object.
        /// </summary>
        IXvdsDatapoint copy;

        bool showTattletale;
        string tattletaleDescription;
        bool isEcmTattletaleUnsupported;
        string tattletaleValue;
        string errorMessage;

        private ICommand _cancelCommand;
        private ICommand _updateCommand;
        Common.Entities.EnumItem selectedEnum;
        private IXvdsModule calibrationModule;
        
        private System.Collections.Generic.List<Common.Entities.EnumItem> _enums;        
        #endregion

        public IXvdsModule Module
        {
            get { return this.calibrationModule; }
            set { this.calibrationModule = value; }
        }

        public Common.Entities.EnumItem SelectedEnum
        {
            get { return this.selectedEnum; }
            set { this.selectedEnum = value; }
        }

        public System.Collections.Generic.List<Common.Entities.EnumItem> Enums
        {
            get { return _enums; }
            set { _enums = value; }
        }
        
        #region Commands
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }
        #endregion

        #region Commands
        public ICommand UpdateCommand
        {
            get
            {
                return _updateCommand;
            }
        }
        #endregion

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

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public EnumCalibrationViewModel()
        {
            _updateCommand = new RelayCommand(Update);
            _cancelCommand = new RelayCommand(Cancel);
        }

        public void ParseMessage(string message)
        {
            // On success the error text is cleared and on failure the given text becomes
            // ErrorMessage; neither callback raises a notification.
            ParseCalibrationMessage(message, Module, Load, () => { ErrorMessage = null; }, text => ErrorMessage = text);
        }

        private void Cancel()
        {
            Module.SendMessageResponse(1, string.Empty);
        }

        /// <summary>
        /// Lists the datapoint's enumerations and selects the one of its current value.
        /// </summary>
        private void Load(IXvdsDatapoint datapoint)
        {
            original = copy = datapoint;
            // Attributes and enumerations are refreshed from the datapoint before Enumerations and
            // Value are read.
            original.UpdateAttributes(DatapointAttributes.All);
            original.UpdateEnumerations();
            // A null enumeration list gives an empty choice list; each item is built from the
            // enumeration's value as text and its description.
            Enums = (original.Enumerations ?? new System.Collections.Generic.List<DatapointEnum>()).Select(e => new Common.Entities.EnumItem(e.Value.ToString(), e.Description)).ToList();
            // Either field of an item is compared with the datapoint's current value, so whichever
            // one holds that text matches; with no match nothing is selected and Update refuses
            // until the user picks.
            SelectedEnum = Enums.FirstOrDefault(e => e.Value == original.Value || e.Id == original.Value);
            // An empty property name tells bindings that every property changed, which is needed
            // because these setters raise nothing themselves.
            RaisePropertyChanged(string.Empty);
        }

        private void Update()
        {
            if (SelectedEnum == null)
            {
                // With nothing chosen no answer goes to the module; only the error text is
                // announced.
                ErrorMessage = "Select a value.";
                RaisePropertyChanged(nameof(ErrorMessage));
                return;
            }

            ErrorMessage = null;
            Module.SendMessageResponse(0, SelectedEnum.Id);
        }
    }
}
