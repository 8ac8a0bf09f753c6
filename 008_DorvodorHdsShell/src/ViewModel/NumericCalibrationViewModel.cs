using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;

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
        string valueToSend;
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

    }
}
