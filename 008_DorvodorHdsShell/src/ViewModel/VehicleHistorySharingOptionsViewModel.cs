/*
 * Runs a two-step sign-up for vehicle-history sharing: register an e-mail address with a chosen
 * sharing option, then verify the secret code sent to that address. Each command's CanExecute
 * combines address validity, submission state and a busy flag, so a step cannot start again while
 * its request is in flight. Results come back through message properties, and a successful
 * verification stores the user and domain GUIDs and asks the window to close. The public
 * properties are plain auto-properties, so each step ends by raising PropertyChanged with an empty
 * name to refresh every binding.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Dorvodor.Hds.VehicleHistoryApi.Client;

namespace Dorvodor.Hds.Shell.ViewModel 
{
    public class VehicleHistorySharingOptionsViewModel : ViewModelBase
    {
        private const string ValidEmailExample = "valid_email@gmail.com";
        private readonly ISharingApiCloud _sharingApiCloud;
        private ICommand _registerEmailAddress;
        private ICommand _verifySecretCodeCommand;
        private ICommand _setSharingOptionCommand;
        private ICommand _viewActivatedCommand;
        private SharingOption _sharingOption;
        private bool _emailAddressSubmitted;
        private bool? _isCloseWindow;
        private bool _registeringEmail;
        private string _emailAddress;
        private string _emailAddressHint;
        private string _secretCode;
        private string _registerEmailMessage;
        private bool _registerEmailMessageIsError;
        private bool _validatingSecretCode;
        private bool _sharingOptionWasSet;
        private string _userGuid;
        private string _domainGuid;

        public ICommand RegisterEmailAddressCommand { get; }
        public ICommand VerifySecretCodeCommand { get; }
        public ICommand SetSharingOptionCommand { get; }
        public ICommand ViewActivatedCommand { get; }
        public string SharingWindowTitle { get; }
        public bool EmailAddressSubmitted { get; set; }
        public bool? IsCloseWindow { get; set;}
        public SharingOption SharingOption { get; set; }
        public string EmailAddress { get; set; }
        public string EmailAddressHint { get; }
        public string SecretCode { get; set; }
        public string RegisterEmailMessage { get; set; }
        public bool RegisterEmailMessageIsError { get; set; }
        public string SecretCodeMessage { get; set; }
        public bool RegisteringEmail { get; set; }
        public bool ValidatingSecretCode { get; set; }
        public bool SharingOptionWasSet { get; private set; }
        public string UserGuid { get; private set; }
        public string DomainGuid { get; private set; }

        public VehicleHistorySharingOptionsViewModel() : this(ServiceLocator.GetService<ISharingApiCloud>())
        {
        }

        internal VehicleHistorySharingOptionsViewModel(ISharingApiCloud sharingApiCloud)
        {
            _sharingApiCloud = sharingApiCloud;
            EmailAddressHint = ValidEmailExample;
            SharingWindowTitle = Strings.RegisterSharingOption;
            // Registration is offered for an address the EmailAddress type calls valid, and only
            // while no registration is in flight.
            RegisterEmailAddressCommand = new RelayCommand(ShareEmailAddress, () => new EmailAddress(EmailAddress).IsValid && !RegisteringEmail);
            // Verification needs a successful submission, a non-blank code and no validation in
            // flight.
            VerifySecretCodeCommand = new RelayCommand(VerifySecretCode, () => EmailAddressSubmitted && !string.IsNullOrWhiteSpace(SecretCode) && !ValidatingSecretCode);
            // The option arrives as the command parameter and is sent as an int in both requests.
            SetSharingOptionCommand = new RelayCommand<SharingOption>(option => SharingOption = option);
            // Each activation goes back to the e-mail step and clears the code and both messages.
            // The e-mail address and sharing option are kept.
            ViewActivatedCommand = new RelayCommand(() => { EmailAddressSubmitted = false; SecretCode = SecretCodeMessage = RegisterEmailMessage = null; RaisePropertyChanged(string.Empty); });
        }

        private async void ShareEmailAddress()
        {
            // RegisteringEmail is true for the whole await, which disables the command once
            // CanExecute is queried again.
            RegisteringEmail = true;
            var response = await _sharingApiCloud.RegisterEmail(EmailAddress, (int)SharingOption);

            RegisteringEmail = false;
            // Only a successful registration counts as a submitted address; anything else leaves
            // the user on the e-mail step.
            EmailAddressSubmitted = response.OperationResult == OperationResult.Success;

            RegisterEmailMessageIsError = !EmailAddressSubmitted;
            // A failure shows the service's own message; a success shows the fixed text that the
            // code was sent.
            RegisterEmailMessage = RegisterEmailMessageIsError ? response.Message : Strings.VehicleHistorySecretCodeSent;
            RaisePropertyChanged(string.Empty);
        }

        private async void VerifySecretCode()
        {
            ValidatingSecretCode = true;
            // Sends the same address and sharing option as the registration, together with the
            // code the user typed.
            var response = await _sharingApiCloud.ValidateEmail(this.EmailAddress, this.SecretCode, (int)SharingOption);

            ValidatingSecretCode = false;
            // Only success completes verification. The user and domain GUIDs are stored before
            // the window is asked to close, so the caller can read them afterwards.
            if (response.OperationResult == OperationResult.Success)
            {
                SharingOptionWasSet = true;
                UserGuid = response.UserGuid;
                DomainGuid = response.DomainGuid;
                IsCloseWindow = true;
            }
            else
            {
                // On any other result the message comes from the response.
                SecretCodeMessage = response.Message;
            }
            RaisePropertyChanged(string.Empty);
        }
    }
}
