/*
 * State for a caution dialog: a title, a message or a page Uri, and OK and Cancel commands that
 * record whether to continue and then close the window through IsCloseWindow.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class CautionScreenViewModel : ViewModelBase
    {
        System.Uri uri;
        string title;
        bool shouldContinue;
        string message;
        bool? isCloseWindow;
        RelayCommand okCommand;
        RelayCommand cancelCommand;

        public CautionScreenViewModel()
        {
        }

        /// <summary>
        /// Title and message given here are in place before the view binds; later changes to these
        /// plain properties raise no notification.
        /// </summary>
        public CautionScreenViewModel(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        /// <summary>
        /// The caution text shown when no page is given by Uri.
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Set by OK (true) or Cancel (false) to close the window with that result.
        /// </summary>
        public bool? IsCloseWindow
        {
            get { return this.isCloseWindow; }
            // Set raises the change only when the value differs, so the view receives each close
            // request once.
            set { this.Set(ref this.isCloseWindow, value); }
        }


        /// <summary>
        /// Read by the caller after the dialog closes; the commands set it before IsCloseWindow, so
        /// it is already final when the close notification fires.
        /// </summary>
        public bool ShouldContinue
        {
            get { return this.shouldContinue; }
            set { this.shouldContinue = value; }
        }

        public System.Uri Uri
        {
            get { return this.uri; }
            set { this.uri = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            // Each command is created on first read and reused afterwards.
            get { return this.okCommand ?? (this.okCommand = new RelayCommand(() => { this.ShouldContinue = true; this.IsCloseWindow = true; })); }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return this.cancelCommand ?? (this.cancelCommand = new RelayCommand(() => { this.ShouldContinue = false; this.IsCloseWindow = false; })); }
        }
    }
}
