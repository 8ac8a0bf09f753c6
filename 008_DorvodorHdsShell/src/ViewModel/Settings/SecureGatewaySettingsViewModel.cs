using System.Diagnostics;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    /// <summary>
    /// Settings page for secure gateway credentials and the profile manager login test.
    /// </summary>
    public sealed class SecureGatewaySettingsViewModel : ViewModelBase
    {
        private const string SecureGatewayHelpUrl = "https://help.vendor.example/product/SecureGateway.cshtml";

        private readonly IM1SettingsService m1SettingsService;

        private readonly IAuthLinkService authLinkService;

        private RelayCommand testRenrizoProfileManagerLoginCommand;

        /// <summary>
        /// Gets the command that tests the secure gateway sign-in (authentication through AuthLink) with the entered credentials.
        /// </summary>
        public RelayCommand TestRenrizoProfileManagerLoginCommand
        {
            get
            {
                return testRenrizoProfileManagerLoginCommand ?? (testRenrizoProfileManagerLoginCommand = new RelayCommand(TestRenrizoProfileManagerLogin, () => !TestingRenrizoProfileManagerLogin));
            }
        }

        /// <summary>
        /// Saves the credentials, then authenticates; the status message is empty on success, else the failure and its reason.
        /// </summary>
        public void TestRenrizoProfileManagerLogin()
        {
            ViewDeactivated();
            TestingRenrizoProfileManagerLogin = true;
            TestRenrizoProfileManagerLoginStatusMessage = Strings.CheckingRenrizoProfileManagerLogin;
            authLinkService.RequestAuthState(SecureGatewayUsername, SecureGatewayPassword, result =>
            {
                TestRenrizoProfileManagerLoginStatusMessage = result.Success ? string.Empty : Strings.FcaGatewayIssAuthenticationFailed + " " + (result.IssErrorDescription ?? result.StatusCode.ToString());
                TestingRenrizoProfileManagerLogin = false;
                RaisePropertyChanged(nameof(SecureGatewayInstanceNumber));
            });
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
            SecureGatewayUsername = m1SettingsService.SecureGatewayUsername;
            SecureGatewayPassword = m1SettingsService.SecureGatewayPassword;
            RaisePropertyChanged(nameof(SecureGatewayUsername));
            RaisePropertyChanged(nameof(SecureGatewayPassword));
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
            m1SettingsService.SecureGatewayUsername = SecureGatewayUsername;
            m1SettingsService.SecureGatewayPassword = SecureGatewayPassword;
            m1SettingsService.Save();
        }

        private RelayCommand showSetupInstructionsCommand;

        /// <summary>
        /// Gets the command to execute when the setup instructions are requested.
        /// </summary>
        public RelayCommand ShowSetupInstructionsCommand
        {
            get
            {
                return showSetupInstructionsCommand ?? (showSetupInstructionsCommand = new RelayCommand(ShowSetupInstructions));
            }
        }

        /// <summary>
        /// Handles the <see cref="ShowSetupInstructionsCommand"/> command.
        /// </summary>
        private void ShowSetupInstructions()
        {
            // Opens the help page through the shell, so it uses whatever default browser handler
            // is registered.
            Process.Start(SecureGatewayHelpUrl);
        }

        /// <summary>
        /// Gets or sets the secure gateway username.
        /// </summary>
        public string SecureGatewayUsername { get; set; }

        /// <summary>
        /// Gets or sets the secure gateway password
        /// </summary>
        public string SecureGatewayPassword { get; set; }

        /// <summary>
        /// Gets the secure gateway instance number
        /// </summary>
        public string SecureGatewayInstanceNumber
        {
            get
            {
                // The value is read again on every get, and no change notification is raised for
                // it.
                return RenrizoHelper.GetSecureGatewayInstanceNumber();
            }
        }

        /// <summary>
        /// Gets the display name of the Renrizo Profile Manager service to use for Settings
        /// </summary>
        public string RenrizoProfileManagerHeadingName
        {
            get
            {
                return RenrizoHelperSettings.ProfileManagerHeadingName;
            }
        }

        private bool testingRenrizoProfileManagerLogin;

        /// <summary>
        /// Gets or sets flag indicating that the Renrizo Profile Manager Login is being tested
        /// </summary>
        public bool TestingRenrizoProfileManagerLogin
        {
            get
            {
                return this.testingRenrizoProfileManagerLogin;
            }

            set
            {
                // Change notification is raised only when the flag actually changes, so bindings
                // are not refreshed by repeated identical writes.
                if (this.testingRenrizoProfileManagerLogin != value)
                {
                    this.testingRenrizoProfileManagerLogin = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private string testRenrizoProfileManagerLoginStatusMessage;

        /// <summary>
        /// Gets or sets the message containing the result of the test to log in to Renrizo Profile Manager
        /// </summary>
        public string TestRenrizoProfileManagerLoginStatusMessage
        {
            get
            {
                return this.testRenrizoProfileManagerLoginStatusMessage;
            }

            set
            {
                if (this.testRenrizoProfileManagerLoginStatusMessage != value)
                {
                    this.testRenrizoProfileManagerLoginStatusMessage = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public SecureGatewaySettingsViewModel()
        {
            this.m1SettingsService = ServiceLocator.Current.GetInstance<IM1SettingsService>();
            this.authLinkService = ServiceLocator.Current.GetInstance<IAuthLinkService>();
        }
    }
}
