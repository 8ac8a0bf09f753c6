/*
 * Handles a numeric calibration exchange with a module: Load reads the datapoint's value, units
 * and limits, Update checks the entered text against the limits and sends it, and Cancel answers
 * with code 1 and an empty string. ParseMessage hands the module's message to
 * ParseCalibrationMessage with Load and two callbacks, and the success callback copies the last
 * sent value into DatapointValue. Numbers are read as hexadecimal when IsHex is set, otherwise as
 * invariant-culture decimals. Module must be set before ParseMessage or either command runs.
 */
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class NumericCalibrationViewModel : PluginViewModel, ICalibrationViewModel
    {
        #region Attributes
        IXvdsModule calibrationModule;
        IXvdsDatapoint original;
        IXvdsDatapoint copy;
        string datapointValue;
        string valueAux;
        /// <summary>
        /// Holds the trimmed text last sent, so the success callback can show it as the datapoint's
        /// value.
        /// </summary>
        string valueToSend;
        /// <summary>
        /// The limits are kept as the datapoint's text and parsed again on each Update.
        /// </summary>
        string minimum;
        string maximum;
        string unitOfMeasure;
        bool showTattletale;
        bool isHex;
        bool isEcmTattletaleSupported;
        string tattletaleDescription;
        string tattletaleValue;
        string value;
        string minimumValueWithUnits, maximumValueWithUnits;
        string errorMessage;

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

        public string DatapointValue
        {
            get { return this.datapointValue; }
            set { this.datapointValue = value; }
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

        public bool IsHex
        {
            get { return this.isHex; }
            set { this.isHex = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public string UnitOfMeasure
        {
            get { return this.unitOfMeasure; }
            set { this.unitOfMeasure = value; }
        }

        public string MinimumValueWithUnits
        {
            get { return this.minimumValueWithUnits; }
            set { this.minimumValueWithUnits = value; }
        }

        public string MaximumValueWithUnits
        {
            get { return this.maximumValueWithUnits; }
            set { this.maximumValueWithUnits = value; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public NumericCalibrationViewModel()
        {
            _updateCommand = new RelayCommand(Update);
            _cancelCommand = new RelayCommand(Cancel);
        }

        public void ParseMessage(string message)
        {
            ParseCalibrationMessage(message, Module, Load, () => { ErrorMessage = null; DatapointValue = valueToSend; }, text => ErrorMessage = text);
        }

        private void Cancel()
        {
            Module.SendMessageResponse(1, string.Empty);
        }

        private void Load(IXvdsDatapoint datapoint)
        {
            original = copy = datapoint;
            original.UpdateAttributes(DatapointAttributes.All);
            // Value is the editable text and DatapointValue the shown current value; both start as
            // the datapoint's value.
            DatapointValue = Value = original.Value;
            UnitOfMeasure = original.Units;
            minimum = original.MinimumValue;
            maximum = original.MaximumValue;
            // Trim drops the trailing space when there are no units: minimum 0 with units rpm
            // gives "0 rpm", and with null units just "0".
            MinimumValueWithUnits = $"{minimum} {UnitOfMeasure}".Trim();
            MaximumValueWithUnits = $"{maximum} {UnitOfMeasure}".Trim();
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Sends the entered value when it lies within the datapoint's limits (hex when IsHex).
        /// </summary>
        private void Update()
        {
            // A limit that can't be parsed, such as an empty one, is not checked. Example with
            // limits 0 and 100: 50 passes, 150 fails against the maximum, and abc fails to parse.
            if (!TryParse(Value, out double entered) || (TryParse(minimum, out double min) && entered < min) || (TryParse(maximum, out double max) && entered > max))
            {
                // The error names both limits with their units, whichever one was broken.
                ErrorMessage = $"Enter a value from {MinimumValueWithUnits} to {MaximumValueWithUnits}.";
                RaisePropertyChanged(nameof(ErrorMessage));
                return;
            }

            ErrorMessage = null;
            // The trimmed text is sent as entered, not the parsed number, so hex input goes out as
            // hex digits.
            valueToSend = Value.Trim();
            Module.SendMessageResponse(0, valueToSend);
        }

        private bool TryParse(string text, out double number)
        {
            number = 0;
            // HexNumber takes no 0x prefix, so 1F gives 31 while 0x1F fails; null becomes empty
            // and fails. Sixteen F digits parse as the long -1.
            if (IsHex && long.TryParse((text ?? string.Empty).Trim(), System.Globalization.NumberStyles.HexNumber, null, out long hex))
            {
                number = hex;
                return true;
            }

            // When IsHex is set and the hex parse fails, the result is false without a decimal
            // try. The invariant culture means 12.5 parses but 12,5 does not.
            return !IsHex && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
        }
    }
}
