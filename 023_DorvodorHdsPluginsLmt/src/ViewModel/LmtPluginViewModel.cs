/*
 * Holds the state and commands shared by the test screens: it tracks whether input is accepted and
 * whether Start or Stop is shown, and turns Start, Stop and Quit clicks into response messages
 * sent through Module to the vehicle's test program. Every command handler switches
 * TestAcceptingInput off first, and derived screens re-enable it from their ParseMessage when a
 * reply arrives. Datapoints gathered in DatapointsSubscribed are subscribed each time the view
 * activates. At Cleanup they are unsubscribed, except those the recording service is still
 * recording, and the quit message is sent once if it was not sent before.
 */
namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Threading;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Common.Services;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.Xvds;

    /// <summary>Serves as the basis upon which all LMT test plugins are built.</summary>
    public abstract class LmtPluginViewModel : ViewModelBase
    {
        #region Constructors

        public LmtPluginViewModel()
        {
            // Starts empty; PopulateAssociatedParameters appends to it and OnViewActivated
            // subscribes whatever it holds.
            DatapointsSubscribed = new List<IXvdsDatapoint>();
            ParameterList = new ParameterListViewModel();

            // quitCommandSent is static, so building any screen resets the one flag shared by
            // every instance.
            quitCommandSent = false;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised by OnStart after the continue message has been sent.
        /// </summary>
        public event EventHandler StartTestButtonClicked;

        #endregion Events

        #region Properties

        /// <summary>Gets or sets an instance of the ParameterListViewModel.</summary>
        /// <value>ParameterListViewModel object.</value>
        public ParameterListViewModel ParameterList { get; private set; }

        /// <summary>Gets or sets a list of datapoints to subscribe to when the view is activated.</summary>
        /// <value>List of datapoint instances.</value>
        public List<IXvdsDatapoint> DatapointsSubscribed { get; protected set; }

        /// <summary>Gets or sets the XvdsModule element.</summary>
        /// <value>XvdsModule instance.</value>
        public virtual IXvdsModule Module
        {
            get { return module; }
            set
            {
                // The parameter list is given the same module so both read datapoints from one
                // source.
                module = value;
                ParameterList.Module = value;
            }
        }

        /// <summary>Gets or sets the datapoint.</summary>
        /// <value>The datapoint.</value>
        public IXvdsDatapoint Datapoint { get; set; }

        /// <summary>Gets or sets a value indicating whether [display stop button].</summary>
        /// <value>True if the AM is running, false if not.</value>
        public virtual bool StopButtonVisible
        {
            get { return stopButtonVisible; }
            set
            {
                // The exclusion runs only when Set accepts a change, which also stops the two
                // setters from calling each other endlessly: turning Stop on turns Start off, and
                // Start's setter then sees false and does nothing more. Turning Stop off leaves
                // Start as it is.
                if (Set(ref stopButtonVisible, value))
                {
                    // If "Stop" is displayed, "Start" is not, and vice-versa.
                    if (value)
                    {
                        StartButtonVisible = false;
                    }
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether [display start button].</summary>
        /// <value>True if the AM is running, false if not.</value>
        public virtual bool StartButtonVisible
        {
            get { return startButtonVisible; }
            set
            {
                if (Set(ref startButtonVisible, value))
                {
                    // If "Stop" is displayed, "Start" is not, and vice-versa.
                    if (value)
                    {
                        StopButtonVisible = false;
                    }
                }
            }
        }

        /// <summary>Gets or sets whether to accept user input.</summary>
        public bool TestAcceptingInput
        {
            get { return testAcceptingInput; }
            set
            {
                if (Set(ref testAcceptingInput, value))
                {
                    // The setter can run on the automatic test's worker thread, so the requery
                    // that makes WPF re-evaluate every CanExecute is posted to the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        public bool StartButtonEnabled
        {
            get { return startButtonEnabled; }
            set
            {
                if (Set(ref startButtonEnabled, value))
                {
                    // Re-evaluates command availability on the UI thread, as TestAcceptingInput
                    // does.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        /// <summary>Gets the command that sends the quit command to the VehicleApp and exits the test.</summary>
        /// <value>The bind command.</value>
        public virtual ICommand QuitTestCommand
        {
            get
            {
                // Each read builds a new RelayCommand; its CanExecute is checked again whenever
                // TestAcceptingInput or StartButtonEnabled trigger the requery.
                return new RelayCommand(OnQuit, () => TestAcceptingInput);
            }
        }

        /// <summary>Gets the command that sends the continue command to the VehicleApp and begins the test.</summary>
        /// <value>The bind command.</value>
        public virtual ICommand StartTestCommand
        {
            get
            {
                return new RelayCommand(OnStart, () => TestAcceptingInput && StartButtonEnabled);
            }
        }

        public virtual ICommand StopTestCommand
        {
            get
            {
                // Uses the same availability condition as StartTestCommand.
                return new RelayCommand(OnStop, () => TestAcceptingInput && StartButtonEnabled);
            }
        }

        /// <summary>Gets the view activated command.</summary>
        /// <value>The view activated command.</value>
        public ICommand ViewActivatedCommand
        {
            get { return new RelayCommand(OnViewActivated); }
        }

        public string ProgressText
        {
            get { return progressText; }
            set { Set(ref progressText, value); }
        }

        #endregion Properties

        #region Methods

        public IEnumerable<IXvdsDatapoint> GetRecordedDatapoints()
        {
            // Returns an empty list unless the recording service is recording at least one
            // datapoint, in which case Cleanup unsubscribes everything in DatapointsSubscribed.
            var recordingService = SimpleIoc.Default.GetInstance<IRecordingService>();

            if (!recordingService.IsRecording || recordingService.Datapoints == null || recordingService.Datapoints.Count == 0)
            {
                return new List<IXvdsDatapoint>();
            }

            return recordingService.Datapoints;
        }

        /// <summary>
        /// When overridden in a derived class, parses MessageList messages with the
        /// test command LmtPluginMessageTestCommand.
        /// </summary>
        /// <param name="fields">
        /// An array containing the string-representations of command data fields,
        /// separated by the '|' character.
        /// </param>
        public abstract void ParseMessage(string[] fields);

        /// <summary>Unsubscribes datapoints and sends the quit command if needed before shutting down the Plugin.</summary>
        public override void Cleanup()
        {
            ParameterList.Cleanup();

            // Clear out any unwanted chart data subscriptions.
            var unsubscribes = DatapointsSubscribed.Except(GetRecordedDatapoints());
            // Datapoints that are still being recorded stay subscribed so the recording keeps
            // receiving values; all others are removed.
            Module.UnsubscribeDatapoints(unsubscribes.ToList());

            // The quit message is sent only when this screen has not already sent it, so closing
            // after a Quit click does not send it twice.
            if (!quitCommandSent)
            {
                OnQuit();
            }

            base.Cleanup();
        }

        /// <summary>
        /// Performs a Datapoints refresh each time the View becomes activated (beginning with
        /// AM initialization).
        /// </summary>
        protected virtual void OnViewActivated()
        {
            // Resubscribes on every activation; nothing is sent while the list is empty or before
            // Module is assigned.
            if (DatapointsSubscribed.Count > 0 && Module != null)
            {
                Module.SubscribeDatapoints(DatapointsSubscribed);
            }
        }

        /// <summary>Quit protocol. Instructs the Module to send a QuitCommand to the VehicleApp.</summary>
        protected virtual void OnQuit()
        {
            // Input stays off after quitting; quitCommandSent tells Cleanup not to send the
            // message again.
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, $"{TestCommand.TestQuit:d}");
            quitCommandSent = true;
        }

        protected virtual void OnStart()
        {
            // Input is blocked until the vehicle's reply reaches ParseMessage; the d format sends
            // the enum as its integer value.
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, $"{TestCommand.TestStart:d}");
            StartTestButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnStop()
        {
            // Works like OnStart but raises no event.
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, $"{TestCommand.StopTestRequested:d}");
        }

        protected virtual void PopulateAssociatedParameters(int associatedCatId)
        {
            // A category id of 0 means there are no associated parameters, so the list is left
            // untouched.
            if (associatedCatId == 0)
            {
                return;
            }

            // Fetches the category's datapoints with their values and descriptions, then
            // refreshes each one's descriptions, value and units before display.
            var datapoints = Module.GetCategoryById(associatedCatId).GetDatapoints(
                DatapointAttributes.Value | DatapointAttributes.Description,
                true,
                true);
            foreach (var datapoint in datapoints)
            {
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            }
            // Added to the subscription list so OnViewActivated subscribes them and Cleanup later
            // unsubscribes them.
            DatapointsSubscribed.AddRange(datapoints);

            // Replaces the parameter list with one DatapointModel per datapoint, in the order
            // returned.
            ParameterList.Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>(
                datapoints.Select((IXvdsDatapoint dp) => new DatapointModel(dp)));
        }

        #endregion Methods

        #region Fields

        private static bool quitCommandSent;
        private bool stopButtonVisible = false;
        private IXvdsModule module;
        /// <summary>
        /// Starts true so Start and Quit are usable as soon as the screen appears.
        /// </summary>
        private bool testAcceptingInput = true;

        private bool startButtonEnabled = true;
        private string title = string.Empty;
        private string progressText = string.Empty;

        private bool startButtonVisible = true;

        #endregion Fields
    }
};
