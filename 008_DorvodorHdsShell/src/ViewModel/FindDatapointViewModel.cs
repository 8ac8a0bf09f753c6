using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model of the FindDatapoint view.
    /// </summary>
    public class FindDatapointViewModel : ViewModelBase
    {
        #region Private fields
        /// <summary>
        /// Find previous and find next step through matches of FindText; FindResult shows the
        /// outcome.
        /// </summary>
        private RelayCommand closeCommand;
        private RelayCommand findPreviousCommand;
        private RelayCommand findNextCommand;

        /// <summary>
        /// True when the last search found at least one match.
        /// </summary>
        private bool foundMatches;
        private string findText;
        private string findResult;
        /// <summary>
        /// Callback that closes the hosting window; may be null if no window has set it.
        /// </summary>
        private Action closeAction;
        #endregion

        /// <summary>
        /// Message tokens of a find step; the live data page answers with the result text, null when nothing matches.
        /// </summary>
        public const string FindNext = "FindNext";
        public const string FindPrevious = "FindPrevious";

        public FindDatapointViewModel()
        {
            FindNextCommand = new RelayCommand(() => Find(FindNext));
            FindPreviousCommand = new RelayCommand(() => Find(FindPrevious));
            CloseCommand = new RelayCommand(() => CloseAction?.Invoke());
        }

        private void Find(string token)
        {
            MessengerInstance.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<string>(FindText, result =>
            {
                FoundMatches = result != null;
                FindResult = result ?? Strings.NoDataAvailable;
                RaisePropertyChanged(nameof(FindResult));
            }), token);
        }

        #region Command properties
        /// <summary>
        /// Gets CloseCommand.
        /// </summary>
        public RelayCommand CloseCommand { get; }

        /// <summary>
        /// Gets FindPreviousCommand.
        /// </summary>
        public RelayCommand FindPreviousCommand { get; }

        /// <summary>
        /// Gets FindNextCommand.
        /// </summary>
        public RelayCommand FindNextCommand { get; }
        #endregion

        #region Data bindable properties
        /// <summary>
        /// Gets or sets CloseAction.
        /// </summary>
        public Action CloseAction
        {
            // Setters here raise no property change notice, so the view only picks up values
            // present when it binds.
            get { return this.closeAction; }
            set { this.closeAction = value; }
        }

        /// <summary>
        /// Gets or sets FindText.
        /// </summary>
        public string FindText
        {
            get { return this.findText; }
            set { this.findText = value; }
        }

        /// <summary>
        /// Gets or sets FindResult.
        /// </summary>
        public string FindResult
        {
            get { return this.findResult; }
            set { this.findResult = value; }
        }

        /// <summary>
        /// Gets or sets FoundMatches.
        /// </summary>
        public bool FoundMatches
        {
            get { return this.foundMatches; }
            set { this.foundMatches = value; }
        }
        #endregion
    }
}
