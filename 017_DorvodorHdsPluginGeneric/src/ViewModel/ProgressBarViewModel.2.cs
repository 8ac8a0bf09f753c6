using System;
using System.Threading;
using CommonServiceLocator;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Base.Xml;
using Dorvodor.VehicleHistory.Data;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// View model for a test screen with a progress bar, status text and configurable Start and
    /// Quit buttons. It records a history entry when the test is quit.
    /// </summary>
    public class ProgressBarViewModel : PluginViewModelBase
    {
        #region Public Fields

        private int progressBarMinimum;

        private int progressBarMaximum;

        private int progressPercentage;

        private bool progressBarVisible;

        private bool separatorVisible;

        private string testResultDescription;

        private VehicleHistoryTestResult testResult;

        public string MessageExit { get; set; } = string.Empty;

        public string AdditionalInstruction { get; set; } = string.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the ProgressBarViewModel class.
        /// </summary>
        public ProgressBarViewModel()
        {
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;
            SeparatorVisible = true;
            StartText = Resources.Start;
            QuitText = Resources.Quit;
        }

        /// <summary>
        /// Gets or sets a value indicating the progress bar minimum
        /// </summary>
        public int ProgressBarMinimum
        {
            get { return progressBarMinimum; }
            set { Set(ref progressBarMinimum, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the progress bar maximum
        /// </summary>
        public int ProgressBarMaximum
        {
            get
            {
                return progressBarMaximum;
            }

            set
            {
                Set(ref progressBarMaximum, value);
            }
        }

        /// <summary>
        /// Gets or sets the current progress percentage
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return progressPercentage;
            }

            set
            {
                Set(ref progressPercentage, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the progress bar is Visible or not
        /// </summary>
        public bool ProgressBarVisible
        {
            get { return progressBarVisible; }
            set { Set(ref progressBarVisible, value); }
        }

        public bool DisplayOnExit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the separator is Visible or not
        /// </summary>
        public bool SeparatorVisible
        {
            get { return separatorVisible; }
            set { Set(ref separatorVisible, value); }
        }

        public int LifeTimeExit { get; set; }

        /// <summary>
        /// Implements the ParseMessage function for the test.
        /// </summary>
        /// <param name="fields">Array of command parameters.</param>
        public override void ParseMessage(string[] fields)
        {
            int index = 0;

            while (index < fields.Length)
            {
                if (!int.TryParse(fields[index++], out int command))
                {
                    break;
                }

                switch (command)
                {
                    case 201: // Add Datapoint and Parameters
                        // Needs at least two fields after the command; otherwise the command is
                        // ignored and the loop goes on at the next field.
                        if (index + 1 < fields.Length)
                        {
                            index++;
                            // Get the Datapoint
                            uint dpId = uint.Parse(fields[index++]);
                            this.Datapoint = Module.CreateDatapoint(dpId);
                            Datapoint.UpdateDescriptions();

                            // Get the number of associated parameters.
                            int count = int.Parse(fields[index++]);
                            this.PopulateAssociatedParameters(count);
                            if (ParameterList.ListPopulated)
                            {
                                SeparatorVisible = false;
                            }

                            // Subscribes to the datapoints of the associated parameters filled
                            // just above.
                            Module.SubscribeDatapoints(this.DatapointsSubscribed);

                            // Flag for ordering the list of parameters (skip this).
                            int.Parse(fields[index++]);
                        }
                        break;

                    case 210:// Setup message box at the moment of the test module exit
                        // Reads three values and then skips three spare fields, so this command
                        // takes six fields in all.
                        if (index + 2 < fields.Length)
                        {
                            DisplayOnExit = int.Parse(fields[index++]) != 0;
                            MessageExit = fields[index++];
                            LifeTimeExit = int.Parse(fields[index++]);
                            // The spare fields are skipped without any bounds check; if index
                            // passes the end, the loop simply stops.
                            index += 3; //Jump spare parameters
                        }
                        break;

                    case 190: // Additional Instruction
                        // Takes exactly one argument.
                        AdditionalInstruction = fields[index++];
                        break;

                    // All other commands are handed to ProcessWorkItem with the remaining fields,
                    // and index moves on by the count it reports as used.
                    default:
                        if (index < fields.Length)
                        {
                            string[] commandData = new string[fields.Length - index];
                            Array.Copy(fields, index, commandData, 0, fields.Length - index);
                            int used = this.ProcessWorkItem(command, commandData);
                            index += used;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Process an XML work item.
        /// </summary>
        /// <param name="cmd">The type of action to process.</param>
        /// <param name="data">Array of data containing information to process the action.</param>
        /// <returns>The number of data fields used by the action.</returns>
        private int ProcessWorkItem(int cmd, string[] data)
        {
            // Default fields used by action.  Actions that require more
            // or less parameters than this will reset the offset in the
            // "switch" statement.
            int offset = 1;

            // If we don't even have the command, there's not much we can do.
            if (data.Length < offset) return offset;

            // Process the action.
            switch ((ExtendedTestCommand)cmd)
            {
                case ExtendedTestCommand.DISPLAY_TEXT_CODE:
                    this.ProgressText = data[0];
                    // Status text is logged only after Start has created the history entry.
                    if (testResult != null)
                    {
                        testResultDescription = $"{testResultDescription}{this.ProgressText}{Environment.NewLine}";
                    }
                    break;

                case ExtendedTestCommand.SET_TEST_ENABLED:
                    this.StartTestEnabled = int.Parse(data[0]) != 0;
                    if (this.StartTestEnabled)
                    {
                        this.TestAcceptingInput = true;
                    }
                    break;

                case ExtendedTestCommand.SET_QUIT_ENABLED:
                    this.QuitTestEnabled = int.Parse(data[0]) != 0;
                    if (this.QuitTestEnabled)
                    {
                        this.TestAcceptingInput = true;
                    }
                    break;

                case ExtendedTestCommand.SET_PROGRESS_VISIBLE:
                    ProgressBarVisible = int.Parse(data[0]) != 0;
                    if (ProgressBarVisible)
                    {
                        SeparatorVisible = false;
                    }

                    break;

                // Fields come in the order maximum, minimum, current value. With fewer than three,
                // one field is reported as used and nothing changes.
                case ExtendedTestCommand.SET_PROGRESS_RANGE:
                    if (data.Length >= 3)
                    {
                        this.ProgressBarMaximum = int.Parse(data[0]);
                        this.ProgressBarMinimum = int.Parse(data[1]);
                        // An out-of-range current value, for example 120 with a range of 0..100,
                        // is dropped, and the notifications below are not raised either; the
                        // maximum and minimum setters have already notified on their own.
                        if (int.Parse(data[2]) >= this.ProgressBarMinimum && int.Parse(data[2]) <= this.ProgressBarMaximum)
                        {
                            // The backing field is written directly, and all three notifications
                            // are raised together once the new range is in place.
                            this.progressPercentage = int.Parse(data[2]);

                            RaisePropertyChanged(() => ProgressBarMaximum);
                            RaisePropertyChanged(() => ProgressBarMinimum);
                            RaisePropertyChanged(() => ProgressPercentage);
                        }

                        offset = 3;
                    }
                    break;

                case ExtendedTestCommand.SET_START_TEXT:
                    this.StartText = data[0];
                    break;

                case ExtendedTestCommand.SET_QUIT_TEXT:
                    this.QuitText = data[0];
                    break;
            }

            return offset;
        }

        /// <summary>
        /// Called when the test is started.
        /// </summary>
        protected override void OnStart()
        {
            // The instruction dialog is sent before the test starts.
            if (AdditionalInstruction.Length > 0)
            {
                Messenger.Default.Send(new DialogMessage(AdditionalInstruction, null));
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
            // With the default Start caption the standard started text is logged; with a custom
            // caption, that caption plus "started" is logged.
            testResultDescription += this.StartText == Resources.Start ? $"{Resources.TestStarted}{Environment.NewLine}" : $"{this.StartText} {Resources.Started}{Environment.NewLine}";
            base.OnStart();
        }

        /// <summary>
        /// Called when the test is quit.
        /// </summary>
        protected override void OnQuit()
        {
            if (DisplayOnExit)
            {
                MessengerInstance.Send(new NotificationMessage<string>(MessageExit, "Show Busy Message"));
                // Blocks the calling thread for LifeTimeExit milliseconds while the busy message
                // is shown.
                Thread.Sleep(LifeTimeExit);
                MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
            }

            // A history entry exists only if Start was pressed. Quitting more than once after a
            // start saves it again each time.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
            base.OnQuit();
        }

    }
}
