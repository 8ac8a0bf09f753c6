using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class EnumCalibrationViewModel : PluginViewModel, ICalibrationViewModel
    {
        #region Attributes
        IXvdsDatapoint original;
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

    }
}
