/*
 * Holds the RepairConnect credentials edited on a settings page, with services resolved from
 * ServiceLocator at construction. Activation loads the credentials from the settings service.
 * Deactivation and the login test write them back and save. The test then signs the app in through
 * the auth service and reports a failure through a status message and the log.
 */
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

        /// <summary>
        /// True while a test runs; the test command's can-execute check reads it to block a second
        /// test.
        /// </summary>
        public bool TestingRepairConnectLogin { get; set; }
        public string TestRepairConnectLoginStatusMessage { get; set; }

        public RepairConnectSettingsViewModel()
        {
            settingsService = ServiceLocator.GetService<IM1SettingsService>();
            authService = ServiceLocator.GetService<IM1AuthService>();
            logService = ServiceLocator.GetService<ILogService>();
            RepairConnectHeadingName = Strings.RepairConnect;
            TestRepairConnectLoginCommand = new RelayCommand(TestRepairConnectLogin, () => !TestingRepairConnectLogin);
            ViewActivatedCommand = new RelayCommand(() =>
            {
                RepairConnectUsername = settingsService.SecureGatewayUsername;
                RepairConnectPassword = settingsService.SecureGatewayPassword;
                // These auto-properties raise no notification themselves, so the bound view is
                // told of the reloaded values here.
                RaisePropertyChanged(nameof(RepairConnectUsername));
                RaisePropertyChanged(nameof(RepairConnectPassword));
            });
            // Unloading the view runs this save, so edits persist without an explicit save action.
            ViewDeactivatedCommand = new RelayCommand(SaveCredentials);
        }

        private void SaveCredentials()
        {
            settingsService.SecureGatewayUsername = RepairConnectUsername;
            settingsService.SecureGatewayPassword = RepairConnectPassword;
            settingsService.Save();
        }

        /// <summary>
        /// Saves the credentials and signs this installation in to M1 (provisioning it on first use); the status
        /// message tells the outcome.
        /// </summary>
        public void TestRepairConnectLogin()
        {
            // Credentials are saved before the sign-in, so they persist even when it fails.
            SaveCredentials();
            TestingRepairConnectLogin = true;
            TestRepairConnectLoginStatusMessage = Strings.ConnectingWithRepairConnect;
            RaisePropertyChanged(nameof(TestRepairConnectLoginStatusMessage));
            var result = authService.AppAuthenticate();
            if (!result.Success)
                logService.WriteLine("M1 sign-in failed: {0} {1}", result.Response?.StatusCode, result.Response?.ErrorData?.Error);
            // Success clears the message; every failure shows the same generic error, whatever
            // cause was logged.
            TestRepairConnectLoginStatusMessage = result.Success ? string.Empty : Strings.RepairConnectServiceNotConnectedError;
            TestingRepairConnectLogin = false;
            RaisePropertyChanged(nameof(TestRepairConnectLoginStatusMessage));
        }
    }
}
