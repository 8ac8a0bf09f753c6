using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Shared input dialog that can ask for text, a masked password or one choice from a list; the
    /// Show flags pick which input is shown.
    /// </summary>
    public class GenericDataInputMessageViewModel : ViewModelBase
    {
        #region Constructor
        public GenericDataInputMessageViewModel() { }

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

        /// <summary>
        /// Largest number of characters the input may hold.
        /// </summary>
        public int BufferSize { get; set; }

        /// <summary>
        /// Character drawn in place of each typed password character.
        /// </summary>
        public char PasswordCharacter
        {
            get { return this.passwordCharacter; }
            set { this.passwordCharacter = value; }
        }

        public string ResponseMessage { get; set; }

        /// <summary>
        /// Result code returned to the caller when the dialog closes.
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// Three-state close flag: null leaves the window open.
        /// </summary>
        public bool? IsCloseWindow { get; set; }

        public ObservableCollection<EnumItem> Selections { get; private set; }

        public EnumItem SelectedItem { get; set; }


        #endregion

        #region Commands
        public ICommand CancelCommand { get; }
        public ICommand OkCommand { get; }
        #endregion
        #region Private fields
        /// <summary>
        /// Response settings kept for the dialog: count of allowed answers, default answer and
        /// hint.
        /// </summary>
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
