using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using Dorvodor.Hds.Shell.Services;

using System.Windows;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    public class RepairConnectSettingsViewModel : ViewModelBase
    {
        private readonly IM1SettingsService settingsService;
        private readonly IM1AuthService authService;
        private readonly ILogService logService;

        public RelayCommand TestRepairConnectLoginCommand { get; }
        public RelayCommand ViewActivatedCommand { get; }
        public RelayCommand ViewDeactivatedCommand { get; }

        public string RepairConnectUsername { get; set; }
        public string RepairConnectPassword { get; set; }
        public string RepairConnectHeadingName { get; }

        public bool TestingRepairConnectLogin { get; set; }
        public string TestRepairConnectLoginStatusMessage { get; set; }
    }
}
