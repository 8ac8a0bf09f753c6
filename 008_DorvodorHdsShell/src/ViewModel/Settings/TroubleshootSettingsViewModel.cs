using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using Dorvodor.Hds.Common;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    public partial class TroubleshootSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The handler is defined in another part of this partial class.
        /// </summary>
        private RelayCommand toggleVehicleScanLoggingCommand;

        /// <summary>
        /// Gets the command to execute when the toggle scan logging will be called
        /// </summary>
        public RelayCommand ToggleVehicleScanLoggingCommand
        {
            get
            {
                return toggleVehicleScanLoggingCommand ?? (toggleVehicleScanLoggingCommand = new RelayCommand(this.ToggleVehicleScanLogging));
            }
        }

        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is activated.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(ViewActivated));
            }
        }

        /// <summary>
        /// Handles the ViewActivatedCommand on our view model.
        /// </summary>
        private void ViewActivated()
        {
            this.IsScanVehicleLoggingEnabled = LogSettings.Instance.LogDatapointPayload;
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
        }

        private bool isScanVehicleLoggingEnabled;
        /// <summary>
        /// Notifies only when the value changes.
        /// </summary>
        public bool IsScanVehicleLoggingEnabled
        {
            get
            {
                return this.isScanVehicleLoggingEnabled;
            }

            set
            {
                if (this.isScanVehicleLoggingEnabled != value)
                {
                    this.isScanVehicleLoggingEnabled = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Turns the logging of each datapoint and fault code the vehicle scan receives on or off.
        /// </summary>
        private void ToggleVehicleScanLogging()
        {
            var enable = !this.IsScanVehicleLoggingEnabled;
            LogSettings.Instance.LogPath = Paths.CommonApplicationData;
            LogSettings.Instance.LogDatapointPayload = enable;
            LogSettings.Instance.LogFaultCodePayload = enable;
            this.IsScanVehicleLoggingEnabled = enable;
        }
    }
}
