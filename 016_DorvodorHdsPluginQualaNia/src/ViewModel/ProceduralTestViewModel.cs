/*
 * Drives a procedural special test from host messages. ParseMessage branches on each message's
 * first field and routes it to handlers that update the progress text, the Start, Stop, Continue
 * and Abort button states, and a one-second timer. The start special test message has to arrive
 * first, since it creates the Datapoint, reads the test id that later handlers branch on, and
 * subscribes the datapoints that Cleanup releases. User actions answer the host through
 * Module.SendMessageResponse. Update, failure and stop events append lines to
 * testResultsDescription, which derived classes can save. The four visibility properties clear one
 * another, so showing one button generally hides the rest.
 */
using System;
using System.Windows;
using System.Timers;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using CommonServiceLocator;

using Dorvodor.Xvds;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;

namespace Dorvodor.Hds.Plugin.QualaNia.ViewModel
{
    public class ProceduralTestViewModel : PluginViewModelBase
    {
        #region variables
        /// <summary>
        /// Test id read from the start special test message. It selects completion texts and
        /// decides which buttons the in-progress and waiting states show.
        /// </summary>
        private int testID;
        private bool abortTestVisible;
        private bool continueTestVisible;
        private string timerValue;
        /// <summary>
        /// Total seconds from the start timer message. It is the end value of a count-up timer and
        /// the starting value of a countdown.
        /// </summary>
        private int timerTotalSecond;
        /// <summary>
        /// Seconds currently shown. The countdown runs from the total down to zero, and the
        /// count-up runs from zero up to the total.
        /// </summary>
        private int timerRemainingSecond;
        /// <summary>
        /// Fires once per second while running, and is null when no timer has been created or after
        /// stop, abort or quit.
        /// </summary>
        private Timer timer = null;
        private TimerCounterSetting timerCounter;
        /// <summary>
        /// One line is appended for each update, failure and stop. The derived table view model
        /// saves the accumulated text to vehicle history.
        /// </summary>
        protected string testResultsDescription;
        #endregion

        public ProceduralTestViewModel()
        {
            ProgressText = Resources.PressStartToBegin;
        }

        #region properties
        /// <summary>
        /// Showing Continue hides Abort, Stop and Start. The cascade runs only when Set reports a
        /// real change, so a second true assignment does nothing more.
        /// </summary>
        public bool ContinueTestVisible
        {
            get => continueTestVisible;
            set
            {
                if (Set(ref continueTestVisible, value))
                {
                    if (value)
                    {
                        AbortTestVisible = StopTestVisible = StartTestVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Quit can execute only while the test accepts input and the Abort button is hidden.
        /// </summary>
        public override ICommand QuitTestCommand => new RelayCommand(OnQuit, () => TestAcceptingInput && !AbortTestVisible);

        public ICommand AbortTestCommand => new RelayCommand(OnAbort);

        /// <summary>
        /// Showing Abort hides Start, Stop and Continue, and this also runs only on an actual
        /// change.
        /// </summary>
        public bool AbortTestVisible
        {
            get => abortTestVisible;
            set
            {
                if (Set(ref abortTestVisible, value))
                {
                    if (value)
                    {
                        StartTestVisible = StopTestVisible = ContinueTestVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// This cascade runs on every true assignment, even an unchanged one. It hides Abort and
        /// Continue but leaves Stop to the base property.
        /// </summary>
        public override bool StartTestVisible
        {
            get => base.StartTestVisible;
            set
            {
                base.StartTestVisible = value;
                if (value)
                {
                    AbortTestVisible = ContinueTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Showing Stop hides Abort and Continue on every true assignment. Start is left to the
        /// base property.
        /// </summary>
        public override bool StopTestVisible
        {
            get => base.StopTestVisible;
            set
            {
                base.StopTestVisible = value;
                if (value)
                {
                    AbortTestVisible = ContinueTestVisible = false;
                }
            }
        }

        public string TimerValue
        {
            get => timerValue;
            set => Set(ref timerValue, value);
        }
        #endregion

        #region functions
        /// <summary>
        /// fields[0] is the command code, and the meaning of the later fields depends on it.
        /// Unknown codes are ignored, and short.Parse throws on a non-numeric or out-of-range code.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            switch (short.Parse(fields[0]))
            {
                case (short)IpcCommand.SendStartSpecialTestMessageCommand:
                    HandleStartSpecialTestMessage(fields);
                    break;
                case (short)IpcCommand.SendProceduralTestUpdateCommand:
                    HandleUpdateSuccess(fields);
                    break;
                case (short)IpcCommand.SendProceduralTestUpdateFailCommand:
                    HandleUpdateFailure(fields);
                    break;
                case (short)IpcCommand.SendMessageError:
                    HandleSendMessageError(fields);
                    break;
                case (short)IpcCommand.SendSetLabelCommand:
                    HandleSetLabelCommand(fields);
                    break;
                case (short)IpcCommand.DisplayTestInProgressLabel:
                    // fields[1] carries the text that is shown as the progress text directly.
                    ProgressText = fields[1];
                    break;
                case (short)IpcCommand.SendStartTimerMessage:
                    HandleStartTimerMessage(fields);
                    // The timer message is acknowledged to the host with a Success result after
                    // the timer has been set up.
                    Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
                    break;
                case (short)IpcCommand.SendButtonStateCommand:
                    // Any value other than the string "0" enables the Start button.
                    StartTestEnabled = fields[1] != "0";
                    break;
                case (short)IpcCommand.SendEnableQuitCommand:
                    QuitTestEnabled = fields[1] != "0";
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region base_overrides
        /// <summary>
        /// Releases the datapoint subscriptions made in HandleStartSpecialTestMessage, after the
        /// base cleanup has run.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            var datapointService = ServiceLocator.Current.GetInstance<IDatapointService>();
            datapointService.UnsubscribeDatapoints(Module);
        }

        #region base_overrides_event_handlers
        /// <summary>
        /// Resets the progress text and clears the timer display before the host is asked to start
        /// the procedure.
        /// </summary>
        protected override void OnStart()
        {
            ProgressText = Resources.TestInProgress;
            TimerValue = string.Empty;

            OnHidePreconditions();

            SendProceduralTestStartCommand();
        }

        protected override void OnStop()
        {
            // The timer is stopped and its reference dropped, so a later start timer message
            // creates a new one.
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            StartTestVisible = true;
            // Records the stop in the accumulated result text before the host is told.
            testResultsDescription += Resources.TestStopped + Environment.NewLine;
            // Tells the host the user stopped the test. The payload is the TestStopped code
            // followed by the § separator.
            Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(int)TestCommand.TestStopped}§");
        }

        protected override void OnQuit()
        {
            // Here the timer is disposed rather than only stopped, and this happens before the
            // base quit runs.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            base.OnQuit();
        }
        #endregion
        #endregion

        #region helper_functions
       private void SendProceduralTestStartCommand()
        {
            // The payload is the start command code and a 0 field, separated by §.
            Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(int)TestCommand.ProceduralTestStartCommand}§{0}");
        }

        private void OnAbort()
        {
            // Flags the abort on the module and then blocks input, which also disables Quit. Input
            // stays blocked until the host sends an update or a failure. Showing Start hides the
            // Abort button.
            Module.SetAbortFlag(true);

            TestAcceptingInput = false;
            StartTestVisible = true;

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        private void HandleStartSpecialTestMessage(string[] subString)
        {
            // Expected fields are [2] the datapoint index, [3] the associated parameter count and
            // [4] the test id. Parsing throws if any of them is missing or not numeric.
            var subIndex = 2;

            var datapointIndex = uint.Parse(subString[subIndex++]);
            Datapoint = Module.CreateDatapoint(datapointIndex);
            Datapoint.UpdateDescriptions();

            //get associated parameter count, Test ID
            var AssociatedParameterCount = int.Parse(subString[subIndex++]);
            testID = int.Parse(subString[subIndex++]);

            PopulateAssociatedParameters(AssociatedParameterCount);

            var datapointService = ServiceLocator.Current.GetInstance<IDatapointService>();
            // The subscription completes through the DatapointsSubscribed callback, and Cleanup
            // undoes it.
            datapointService.SubscribeDatapoints(Module, DatapointsSubscribed);
        }

        private string GetTestCompletedMessage()
        {
            // For the regeneration, DPF and aftertreatment fuel tests listed here, the message is
            // the datapoint's long description followed by the Successful text. Every other test
            // gets the generic completed text.
            switch (testID)
            {
                case (int)TestId.RegenerationEnable:
                case (int)TestId.RegenerationDisable:
                case (int)TestId.ForcedRegeneration:
                case (int)TestId.AuxRegenerationDevice:
                case (int)TestId.ClearDPFLampCommand:
                case (int)TestId.AfterTreatmentFuelEnable:
                case (int)TestId.AfterTreatmentFuelDisable:
                case (int)TestId.RegTempThresholdEnable:
                case (int)TestId.RegTempThresholdDisable:
                case (int)TestId.DPFInhibit:
                case (int)TestId.DPFSwitch1:
                case (int)TestId.DPFSwitch2:
                case (int)TestId.DPFSwitch3:
                    return $"{Datapoint.LongDescription} {Resources.Successful}";
                default:
                    return Resources.TestCompleted;
            }
        }

        private void HandleUpdateSuccess(string[] subString)
        {
            // Fields are [2] an optional status, where missing or empty means 0, and [3] optional
            // message text.
            var subIndex = 2;
            var status = 0;//normal successful
            if (subIndex < subString.Length && !string.IsNullOrEmpty(subString[subIndex]))
            {
                status = int.Parse(subString[subIndex]);
            }
            subIndex++;

            //optional progress status text
            var updateMessageText = string.Empty;
            if (subString.Length >= 4)
            {
                updateMessageText = subString[subIndex++];
            }

            // Each state adjusts the button visibility and supplies a default message when the
            // host sent none.
            switch (status)
            {
                case (int)DiagnosticTestState.SuccessDone:
                    StartTestVisible = true;
                    if (string.IsNullOrEmpty(updateMessageText))
                    {
                        updateMessageText = GetTestCompletedMessage();
                    }
                    break;
                case (int)DiagnosticTestState.SuccessMoreToDone:
                    StartTestVisible = true;
                    break;
                case (int)DiagnosticTestState.SuccessInProgress:
                    // Only the speed calibration test offers Abort while it is running.
                    if (testID == (int)TestId.SpeedCalibration)
                    {
                        AbortTestVisible = true;
                    }
                    if (string.IsNullOrEmpty(updateMessageText))
                    {
                        updateMessageText = Resources.TestInProgress;
                    }
                    break;
                case (int)DiagnosticTestState.SuccessWaitingEngineSpeedIncrease:
                    // This text always replaces any text sent by the host, with a separate wording
                    // for TestId.FuidQuality.
                    updateMessageText = testID == (int)TestId.FuidQuality ?
                        Resources.Fuid_qualityWaitForIncreasedEngineSpeed
                        : Resources.TestWaitForIncreasedEngineSpeed;
                    break;
                case (int)DiagnosticTestState.SuccessWaitingForContinueResponse:
                    // The two realtime torque tests continue through the Stop button, and all
                    // other tests show Continue.
                    if (testID == (int)TestId.CaptureRealtimeTorqueTest ||
                        testID == (int)TestId.CalcAndStoreRealtimeTorqueTorqueTest)
                    {
                        StopTestVisible = true;
                    }
                    else
                    {
                        ContinueTestVisible = true;
                    }
                    break;
                case (int)DiagnosticTestState.Complete:
                    StartTestVisible = true;
                    AbortTestVisible = false;
                    if (string.IsNullOrEmpty(updateMessageText))
                    {
                        updateMessageText = GetTestCompletedMessage();
                    }
                    break;
                default:
                    if (string.IsNullOrEmpty(updateMessageText))
                    {
                        updateMessageText = Resources.TestCompleted;
                    }
                    break;
            }

            ProgressText = updateMessageText;
            // Input is blocked only while the status is SuccessInProgress. Every other status lets
            // the user act again.
            TestAcceptingInput = status != (int)DiagnosticTestState.SuccessInProgress;
            // Start is enabled only when the host is waiting for a continue response or reports
            // completion.
            StartTestEnabled = (status == (int)DiagnosticTestState.SuccessWaitingForContinueResponse ||
                                status == (int)DiagnosticTestState.Complete);

            // Any running timer stops on every update, whatever the status.
            timer?.Stop();
            // Only statuses that lie strictly between SuccessDone and
            // SuccessWaitingForContinueResponse in numeric order are acknowledged to the host
            // here.
            if (status > (int)DiagnosticTestState.SuccessDone && status < (int)DiagnosticTestState.SuccessWaitingForContinueResponse)
            {
                Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
            }

            // When the message equals the press-start prompt, compared ignoring case, the
            // completed text is recorded instead. Otherwise the progress text just shown is
            // recorded.
            testResultsDescription += (updateMessageText.ToLower() == Resources.PressStartToBegin.ToLower() ?
                Resources.TestCompleted :
                ProgressText) + Environment.NewLine;
        }

        private void HandleUpdateFailure(string[] subString)
        {
            var subIndex = 2;

            // Fields are [2] an optional status, defaulting to 0, and [3] optional error text.
            // When present, the error text takes precedence over any status-based message.
            var status = 0; //default no response
            if (subString.Length > subIndex)
            {
                status = int.Parse(subString[subIndex]);
            }

            string messageString;
            
            //optional error text
            if (subString.Length > 3)
            {
                subIndex++;
                messageString = subString[subIndex++];
            }
            else
            {                
                // Without host text, the status picks the message, and unrecognised statuses show
                // the generic failure text.
                switch (status)
                {
                    case (int)CommandResult.DiagnosticSecurityNotPassed:
                        messageString = Resources.TestNotStarted;
                        break;
                    case (int)DiagnosticTestState.FailAuto:
                        messageString = Resources.TestAborted;
                        break;
                    case (int)DiagnosticTestState.FailConditionsNotMet:
                        messageString = Resources.TestIncorrectConditions;
                        break;
                    case (int)DiagnosticTestState.FailNotSupported:
                        messageString = Resources.TestNotSupported;
                        break;
                    case (int)DiagnosticTestState.Fail:
                        messageString = Resources.TestFailed;
                        break;
                    case (int)DiagnosticTestState.FailLockedOut:
                        messageString = Resources.TestUnKnownResult;
                        break;
                    case (int)DiagnosticTestState.FailNoResponse:
                        messageString = Resources.TestNoResponseFromECU;   
                        break;
                    case (int)DiagnosticTestState.FailCommunicationsInterrupted:
                        messageString = Resources.TestConnectionInterruption;                       
                        break;
                    default:
                        messageString = Resources.TestFailed;                       
                        break;
                }
            }

            ProgressText = messageString;
            // Input is re-enabled after any failure, so the user can quit or start again.
            TestAcceptingInput = true;
            timer?.Stop();

            // After a communications interruption, Start is both hidden and disabled. Any other
            // failure shows and enables it.
            StartTestEnabled = StartTestVisible = status != (int)DiagnosticTestState.FailCommunicationsInterrupted;

            testResultsDescription += ProgressText + Environment.NewLine;
        }

        private void HandleSetLabelCommand(string[] subString)
        {
            var subIndex = 2;

            // Fields are [2] the label command and [3] the button text id when the command is
            // SetButtonLabel. The host gets Success for every label command, including ones that
            // change nothing here.
            var labelCommand = int.Parse(subString[subIndex++]);
            if (labelCommand == (int)CommandResult.SetButtonLabel)
            {
                var buttonTextId = int.Parse(subString[subIndex++]);
                GetTextForStartButton(buttonTextId);

                // must come after setting the button text because changing button text also changes button state
                StartTestEnabled = StartTestVisible;
            }

            Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(int)CommandResult.Success}");
        }

        private void HandleSendMessageError(string[] subString)
        {
            // Fields are [2] the message, [3] the detail, [4] the result code and [5] the icon
            // value. A message with fewer than six fields throws at the first missing index.
            int subIndex = 2;

            var message = subString[subIndex++];
            var detail = subString[subIndex++];

            if (string.IsNullOrEmpty(detail))
            {
                detail = Resources.TestUnknownErrorMessage;
            }

            var resultCode = int.Parse(subString[subIndex++]);

            // An empty icon field falls back to the error icon. Any other value is parsed and cast
            // to MessageBoxImage.
            var caption = string.IsNullOrEmpty(subString[subIndex]) ? (int)MessageBoxImage.Error : int.Parse(subString[subIndex]);

            var errMessage = new DialogMessage($"{message} : {detail}", null)
            {
                Icon = (MessageBoxImage)caption
            };
            // The dialog is published through the default MVVM Light messenger, and a recipient
            // registered for DialogMessage shows it.
            Messenger.Default.Send(errMessage);
            // The view returns to its idle state, ready for a new start.
            ProgressText = Resources.PressStartToBegin;
            StartTestEnabled = true;
            StartTestVisible = true;
            TestAcceptingInput = true;

            // Exactly eight fields means a trailing button-state pair. If [6] equals the
            // SendButtonStateCommand code, [7] decides whether Start stays enabled, overriding the
            // true set above.
            if (subString.Length == 6 + 2)
            {
                if (int.TryParse(subString[6], out var messageCode) && messageCode == (int)IpcCommand.SendButtonStateCommand)
                {
                    StartTestEnabled = int.Parse(subString[7]) != 0;
                }
            }

        }

        #region start_button_helper
        private void GetTextForStartButton(int buttonTextId)
        {
            // Maps the host's button text id to the button that is shown: 0 is Start, 2 is Abort,
            // 3 is Continue and 4 is Stop. Id 1 and unknown ids leave the visibility unchanged,
            // and each choice hides the others through the property cascades.
            switch (buttonTextId)
            {
                case 0:
                    StartTestVisible = true;
                    break;
                case 3:
                    ContinueTestVisible = true;
                    break;
                case 2:
                    AbortTestVisible = true;
                    break;
                case 4:
                    StopTestVisible = true;
                    break;
                case 1:
                default:
                    break;
            }
        }
        #endregion

        #region timer_helper
        private void HandleStartTimerMessage(string[] fields)
        {
            // Fields are [1] the mode, where OFF counts up and ON counts down, and [2] the total
            // seconds. Shorter messages are ignored.
            if (fields.Length < 3)
            {
                return;
            }
            var subIndex = 1;

            // A non-numeric mode becomes 0 through TryParse, while a non-numeric total makes
            // int.Parse throw.
            int.TryParse(fields[subIndex++], out var start);
            timerTotalSecond = int.Parse(fields[subIndex++]);

            switch (start)
            {
                case (int)TimerCounterSetting.OFF:
                    // A count-up starts at zero, and a countdown starts at the total. Other mode
                    // values leave the previous count in place.
                    timerRemainingSecond = 0;
                    break;
                case (int)TimerCounterSetting.ON:
                    timerRemainingSecond = timerTotalSecond;
                    break;
            }

            timerCounter = (TimerCounterSetting)start;
            TimerValue = GetTimerInformation();

            // Any earlier timer is disposed before it is replaced, so only one timer ticks at a
            // time.
            timer?.Dispose();

            //create timer
            timer = new Timer(1000); //update in every 1 second
            timer.Elapsed += OnTick;
            // AutoReset keeps the timer firing every second until GetTimerInformation stops it at
            // the end value.
            timer.AutoReset = true;
            timer.Start();
        }

        /// <summary>
        /// Each tick moves the counter one second toward its end value: down in ON mode, up in any
        /// other mode. The displayed text is then rebuilt.
        /// </summary>
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            if (timerCounter == TimerCounterSetting.ON)
            {
                timerRemainingSecond--;
            }
            else
            {
                timerRemainingSecond++;
            }
            TimerValue = GetTimerInformation();
        }

        /// <summary>
        /// Builds the label followed by hh:mm:ss and stops the timer once the counter reaches its
        /// end value, which is zero in ON mode and the total in OFF mode.
        /// </summary>
        private string GetTimerInformation()
        {
            var timerText = string.Empty;
            switch (timerCounter)
            {
                case TimerCounterSetting.OFF:
                    timerText = Resources.TimeElapsed;

                    if (timerRemainingSecond == timerTotalSecond)
                    {
                        timer?.Stop(); //stop elapsed time
                    }
                    break;
                case TimerCounterSetting.ON:
                    timerText = Resources.TimeRemaining;
                    if (timerRemainingSecond == 0)
                    {
                        timer?.Stop(); //stop countdown
                    }                   
                    break;
                default:
                    break;
            }

            var timeSpan = new TimeSpan(0, 0, timerRemainingSecond);
            // For example, 3725 seconds becomes 01:02:05, and zero or a negative count shows
            // 00:00:00.
            return timerRemainingSecond > 0 ? $"{timerText}: {timeSpan.Hours:d2}:{timeSpan.Minutes:d2}:{timeSpan.Seconds:d2}" : $"{timerText}: 00:00:00";
        }
        #endregion
        #endregion
    }
}
