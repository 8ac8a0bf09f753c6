using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    public partial class VehicleHistorySettingsViewModel : ViewModelBase
    {
        private readonly ISettingsService settingsService;

        /// <summary>
        /// The handler is defined in another part of this partial class.
        /// </summary>
        private RelayCommand registerSharingOptionCommand;

        /// <summary>
        /// Gets the command to execute when specifying VHR sharing.
        /// </summary>
        public RelayCommand RegisterSharingOptionCommand
        {
            get
            {
                return registerSharingOptionCommand ?? (registerSharingOptionCommand = new RelayCommand(RegisterSharingOption));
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
            SharingOption = settingsService.SharingOption;
            SharingOptionDescription = Describe(SharingOption);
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

        private SharingOption sharingOption;

        /// <summary>
        ///  Gets the Vehicle History Reporting Options
        /// </summary>
        public SharingOption SharingOption
        {
            get
            {
                return this.sharingOption;
            }

            // The setter is private, so only this class can change the option. It raises
            // PropertyChanged only when the value changes.
            private set
            {
                if (this.sharingOption != value)
                {
                    this.sharingOption = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private string sharingOptionDescription;
        public string SharingOptionDescription
        {
            get
            {
                return this.sharingOptionDescription;
            }

            private set
            {
                if (this.sharingOptionDescription != value)
                {
                    this.sharingOptionDescription = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public VehicleHistorySettingsViewModel()
        {
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
        }

        /// <summary>
        /// Registers an e-mail for the chosen sharing option in the sharing dialog.
        /// </summary>
        private void RegisterSharingOption()
        {
            var sharing = new ViewModel.VehicleHistorySharingOptionsViewModel { SharingOption = SharingOption };
            DialogService.Show(sharing, "VehicleHistorySharingOptionsView");
            ApplySharingOption(sharing);
        }

        /// <summary>
        /// A verified registration becomes the sharing option, with the user and domain GUIDs it gave.
        /// </summary>
        internal void ApplySharingOption(ViewModel.VehicleHistorySharingOptionsViewModel sharing)
        {
            if (!sharing.SharingOptionWasSet)
                return;
            settingsService.SharingOption = sharing.SharingOption;
            settingsService.UserGuid = sharing.UserGuid;
            settingsService.DomainGuid = sharing.DomainGuid;
            settingsService.Save();
            ViewActivated();
        }

        private static string Describe(SharingOption option)
        {
            switch (option)
            {
                case SharingOption.Global: return Strings.SharingOptionGlobal;
                case SharingOption.Domain: return Strings.SharingOptionDomain;
                case SharingOption.User: return Strings.SharingOptionUser;
                default: return Strings.SharingOptionNoSharing;
            }
        }
    }
}
