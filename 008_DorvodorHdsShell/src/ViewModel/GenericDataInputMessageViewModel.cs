/*
 * Backs a dialog that answers an xVDS data input request. The constructor copies the request's
 * message, buffer size, password character, response and result, and chooses password or plain
 * text entry. OkCommand takes the response from the password box, the selected item or the text,
 * cuts it to the buffer size and sets Result to OK. CancelCommand sets Result to Cancel. Both then
 * set IsCloseWindow, true on OK and false on Cancel, and that is the only property here that
 * notifies the view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class GenericDataInputMessageViewModel : ViewModelBase
    {
        #region Constructor
        /// <summary>
        /// Leaves every property at its default: no message, buffer size 0, and no entry mode
        /// chosen.
        /// </summary>
        public GenericDataInputMessageViewModel() { }

        /// <summary>
        /// Takes the message, the password character and the starting response of an xVDS data input request.
        /// </summary>
        public GenericDataInputMessageViewModel(GenericDataInputMessageReceivedEventArgs e)
        {
            this.Message = e.Message;
            this.BufferSize = e.BufferSize;
            this.PasswordCharacter = e.PasswordCharacter;
            // A password character of '\0' means plain text entry. Any other character shows the
            // password box, and ShowText is always set to the opposite.
            this.ShowPassword = e.PasswordCharacter != '\0';
            this.ShowText = !this.ShowPassword;
            this.ResponseMessage = e.ResponseMessage;
            this.Result = e.Result;
        }

        #endregion

        #region Public Bindable Properties
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public bool ShowPassword
        {
            get { return this.showPassword; }
            set { this.showPassword = value; }
        }

        public bool ShowText
        {
            get { return this.showText; }
            set { this.showText = value; }
        }

        public bool ShowSelections
        {
            get { return this.showSelections; }
            set { this.showSelections = value; }
        }

        public string Message { get; set; }

        public int BufferSize { get; set; }

        public char PasswordCharacter
        {
            get { return this.passwordCharacter; }
            set { this.passwordCharacter = value; }
        }

        public string ResponseMessage { get; set; }

        public int Result { get; set; }

        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes. This is how the view
        /// learns the dialog's outcome.
        /// </summary>
        public bool? IsCloseWindow { get => isCloseWindow; set => Set(ref isCloseWindow, value); }

        public ObservableCollection<EnumItem> Selections { get; private set; }

        public EnumItem SelectedItem { get; set; }


        #endregion

        #region Commands
        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(() =>
        {
            this.Result = (int)MessageBoxResult.Cancel;
            this.IsCloseWindow = false;
        }));

        /// <summary>
        /// Answers with the typed password, the chosen selection or the typed text, cut to the buffer size.
        /// </summary>
        public ICommand OkCommand => okCommand ?? (okCommand = new RelayCommand(() =>
        {
            // Order of precedence: the password when ShowPassword is on, otherwise the selected
            // item's Id when ShowSelections is on, otherwise the typed text.
            var response = this.ShowPassword ? this.Password : this.ShowSelections ? this.SelectedItem?.Id : this.ResponseMessage;
            response = response ?? string.Empty;
            // Null has already become empty at this point. Example: with BufferSize 4, "ABCDEF" is
            // stored as "ABCD". With a BufferSize of 0 or less, any length is kept.
            this.ResponseMessage = this.BufferSize > 0 && response.Length > this.BufferSize ? response.Substring(0, this.BufferSize) : response;
            this.Result = (int)MessageBoxResult.OK;
            this.IsCloseWindow = true;
        }));
        #endregion
        #region Private fields
        private int possibleResponses;
        private char passwordCharacter;
        private string defaultResponse;

        private string password;
        private int dataLength;

        private string hint;

        private ICommand cancelCommand;
        private ICommand okCommand;

        private bool? isCloseWindow;
        private bool showPassword;
        private bool showText;
        private bool showSelections;
        private EnumItem selectedItem;
        private ObservableCollection<EnumItem> selections;

        #endregion
    }
}
