/*
 * Runs a procedural test screen driven by numbered text messages from a module. ParseMessage sends
 * each message, by its first field, to a handler that updates the progress text, which buttons are
 * shown and enabled, an up- or down-counting timer, and a result description built up line by
 * line. Start, stop, abort and quit actions send command strings back through
 * Module.SendMessageResponse. A start-special-test message sets the datapoint and subscribes the
 * associated datapoints, then points the recording service at them. The first start after each
 * save creates a VehicleHistoryTestResult, which is saved to vehicle history on abort, on stop
 * while recording, or in Cleanup, with a recording when one applies.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using CommonServiceLocator;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class ProceduralTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and shared by the start, stop, abort, cleanup and save
        /// paths.
        /// </summary>
        private readonly IRecordingService recordingService;

        /// <summary>
        /// Set from field 4 of the start-special-test message. Together with Module.ModuleId, it
        /// chooses confirmation dialogs, status texts, button variants and whether a recording is
        /// kept.
        /// </summary>
        private int testID;

        private bool abortTestVisible;
        private bool continueTestVisible;
        /// <summary>
        /// Set to true only for module 1051 with test 17 or 45. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool includeRecordingInTestResult;

        private string timerValue;

        /// <summary>
        /// Each status, failure and stop message adds one line here. The text becomes the saved
        /// result's description and is cleared after each save.
        /// </summary>
        private string testResultsDescription;

        private int timerTotalSecond;
        /// <summary>
        /// Holds the current counter value in both timer modes. It counts down toward 0 or up
        /// toward timerTotalSecond.
        /// </summary>
        private int timerRemainingSecond;

        private Timer timer;

        private TimerCounterSetting timerCounter;

        /// <summary>
        /// Stays null until a start command is sent, and goes back to null after each save, so its
        /// null check tells whether there is an unsaved result.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Holds the recording service's datapoint list from before this screen replaced it.
        /// Cleanup puts it back.
        /// </summary>
        private IList<IXvdsDatapoint> originalRecordingDatapoints;
        
        public ProceduralTestViewModel()
        {
            ProgressText = Resources.PressStartToBegin;
            recordingService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        // ********************************************************************
        //  Public Properties
        // ********************************************************************

        /// <summary>
        /// Mutually Exclusive with StartTestVisible and StopTestVisible
        /// </summary>
        public bool ContinueTestVisible
        {
            get => continueTestVisible;
            set
            {
                // The other buttons are hidden only when the value actually changes to true.
                // Setting it to false leaves the other flags as they are.
                if (Set(ref continueTestVisible, value))
                {
                    if (value)
                    {
                        StopTestVisible = StartTestVisible = AbortTestVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// The quit button is enabled only while the test accepts input and the Abort button is not
        /// shown.
        /// </summary>
        public override ICommand QuitTestCommand => new RelayCommand(OnQuit
                                                                    , () => TestAcceptingInput && !AbortTestVisible);

        public ICommand AbortTestCommand => new RelayCommand(OnAbort);

        /// <summary>
        /// Mutually Exclusive with StartTestVisible and StopTestVisible
        /// </summary>
        public bool AbortTestVisible
        {
            get => abortTestVisible;
            set
            {
                // Same rule as ContinueTestVisible: a change to true hides Start, Stop and
                // Continue, and a change to false leaves them alone.
                if (Set(ref abortTestVisible, value))
                {
                    if (value)
                    {
                        StopTestVisible = ContinueTestVisible = StartTestVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Mutually Exclusive with ContinueTestVisible and AbortTestVisible
        /// </summary>
        public override bool StartTestVisible
        {
            get => base.StartTestVisible;
            set
            {
                // The base value is always assigned first. Only a true value then hides Abort and
                // Continue.
                base.StartTestVisible = value;
                if (value)
                {
                    AbortTestVisible = ContinueTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Mutually Exclusive with ContinueTestVisible and AbortTestVisible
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

        /// <summary>
        /// Contains the processing needed for dealing with raw messages.
        /// </summary>
        /// <param name="fields">The raw message.</param>
        public override void ParseMessage(string[] fields)
        {
            // The code in field 0 is parsed as a 16-bit number. Codes not listed here are ignored
            // without any reply.
            switch (Int16.Parse(fields[0]))
            {
                case 201:
                    HandleStartSpecialTestMessage(fields);
                    break;

                case 206:
                    HandleUpdateSuccess(fields);
                    break;

                case 217:
                    HandleUpdateFailure(fields);
                    break;

                case 203:
                    HandleSendMessageError(fields);
                    break;

                case 208:
                    HandleSetLabelCommand(fields);
                    break;

                case 103:
                    // Code 103 shows field 1 as the progress text exactly as received.
                    ProgressText = fields[1];
                    break;

                case 115:
                    HandleStartTimerMessage(fields);
                    // The timer message is acknowledged with "0" only after the timer has been set
                    // up. The handler returns early when fewer than 3 fields arrive, and the
                    // acknowledgement is still sent in that case.
                    Module.SendMessageResponse(0, "0");
                    break;

                case 107:
                    // Only "0" disables the button. Any other text, including an empty one,
                    // enables it.
                    StartTestEnabled = fields[1] != "0";
                    break;

                case 108:
                    QuitTestEnabled = fields[1] != "0";
                    break;
            }
        }

        public override void Cleanup()
        {
            // A result exists only from a start command until it is saved. Closing the screen
            // mid-test still saves it, with the recording when one is running.
            if (testResult != null)
            {
                if (includeRecordingInTestResult && recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(true);
                }
                else
                {
                    AddTestResultToVehicleHistory(false);
                }
            }

            // Puts back the data points list swapped out in HandleStartSpecialTestMessage, so the
            // recording service no longer records this screen's subscriptions once it closes. If
            // Cleanup runs before that message has arrived, nothing was swapped and the service's
            // list is left as it is.
            if (originalRecordingDatapoints != null)
            {
                // Nothing is saved for a screen that never received a start-special-test message,
                // so the service's list is left untouched then.
                recordingService.Datapoints = originalRecordingDatapoints;
            }
            base.Cleanup();

            // Releases the subscription made for this module in HandleStartSpecialTestMessage.
            // This runs after the recording list has been restored and the base cleanup has run.
            var datapointService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDatapointService>();
            datapointService.UnsubscribeDatapoints(Module);
        }

        // ********************************************************************
        //  Protected Methods
        // ********************************************************************

        protected override void OnStart()
        {
            ProgressText = Resources.TestInProgress;
            TimerValue = String.Empty;

            // Module 0x06 with test 0x0F or 0x22 asks for confirmation first. The start command is
            // then sent only from the dialog callback when OK is pressed, and Cancel sends
            // nothing.
            if ((Module.ModuleId == 0x06) && (testID == 0x0F))
            {
                var message = new DialogMessage(Resources.ResetKamWarn, OnStartIfMessageButtonOk)
                {
                    Button = MessageBoxButton.OKCancel
                };
                Messenger.Default.Send(message);
            }
            else if ((Module.ModuleId == 0x06) && (testID == 0x22))
            {
                var message = new DialogMessage(Resources.TransmissionAdapts, OnStartIfMessageButtonOk)
                {
                    Button = MessageBoxButton.OKCancel
                };
                Messenger.Default.Send(message);
            }
            else
            {
                // For module 0x06, test 31 hides the preconditions before the start command is
                // sent.
                if ((Module.ModuleId == 0x06) && (testID == 31))
                {
                    OnHidePreconditions();
                }
                SendProceduralTestStartCommand();
            }
            // On the non-dialog path, the result was just created by
            // SendProceduralTestStartCommand, so recording can begin on the first start. On the
            // dialog path it depends on whether a result already exists when this check runs.
            if ((testResult != null) && includeRecordingInTestResult && !recordingService.IsRecording)
            {
                StartRecording();
            }
        }

        protected override void OnStop()
        {
            // Stops the timer but keeps the last TimerValue text on screen.
            timer?.Stop();
            timer = null;

            // Turn back on the button.
            StartTestVisible = true;
            // The stop line is added before the possible save below, so a saved result always ends
            // with it.
            testResultsDescription = $"{testResultsDescription}{Resources.TestStopped}{Environment.NewLine}";

            // Without a running recording, the result is not saved here. It stays pending until an
            // abort or Cleanup.
            if (includeRecordingInTestResult && recordingService.IsRecording)
            {
                StopRecording();
                AddTestResultToVehicleHistory(true);
            }
            // Sends the end-test command number followed by the "§" separator, with no argument
            // after it.
            Module.SendMessageResponse(0,
                                       $"{(int)TestCommand.EndTest:d}§");
        }
 
        protected override void OnQuit()
        {
            // Here the timer is disposed, not just stopped, before the base quit runs.
            timer?.Dispose();
            timer = null;

            base.OnQuit();
        }

        /// <summary>
        /// Handles the DialogMessage Button OK response event.
        /// </summary>
        /// <param name="result">MessageBoxResult</param>
        private void OnStartIfMessageButtonOk(MessageBoxResult result)
        {
            // Only continue on If the OK button is pressed then continue
            if (result == MessageBoxResult.OK)
            {
                SendProceduralTestStartCommand();
            }
        }

        private void SendProceduralTestStartCommand()
        {
            // Sends the procedural-start command number, "§", and a literal 0 argument.
            Module.SendMessageResponse(0,
                                       $"{(int)TestCommand.ProceduralTestStart:d}§{0:d}");
            // A result object is created on the first start after each save, so a saved result
            // is never stored again.
            if (testResult == null)
            {
                // Named from Datapoint.LongDescription, so a 201 start-special-test message must
                // have set Datapoint before any start.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void OnAbort()
        {
            // Marks the module as aborted and blocks further input. Start is shown again and the
            // timer stops.
            Module.SetAbortFlag(true);
            TestAcceptingInput = false;
            StartTestVisible = true;
            timer?.Stop();
            timer = null;

            // An abort always saves a pending result. The recording is attached only when this
            // test keeps recordings and one is running.
            if (testResult != null)
            {
                if (includeRecordingInTestResult && recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(true);
                }
                else
                {
                    AddTestResultToVehicleHistory(false);
                }
            }
        }

        // ********************************************************************
        //  Private Methods
        // ********************************************************************
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            int index = 2;

            // Field layout: 2 = datapoint pid, 3 = associated-parameter setting, 4 = test id.
            // Field 1 is not read.
            uint pid = UInt32.Parse(subString[index++]);
            Datapoint = Module.CreateDatapoint(pid);
            // Sets up the descriptions whose LongDescription later names the result and forms the
            // success message.
            Datapoint.UpdateDescriptions();

            int setAssociatedParam = Int32.Parse(subString[index++]);

            testID = Int32.Parse(subString[index++]);

            // Null Assignment and Populate Datapoints
            PopulateAssociatedParameters(setAssociatedParam);
            
            var datapointService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDatapointService>();
            // Subscribes the module's datapoints and fills DatapointsSubscribed, which is then
            // handed to the recording service below.
            datapointService.SubscribeDatapoints(Module, DatapointsSubscribed);

            if (Module.ModuleId == 1051)
            {
                if ((testID == 17) || (testID == 45))
                {
                    includeRecordingInTestResult = true;
                }
            }

            // The service's list is saved before it is replaced, so Cleanup can restore it.
            // Swapping these two lines would save this screen's own list, and the original would
            // be lost. A later start message keeps the list saved by the first.
            if (originalRecordingDatapoints == null)
            {
                originalRecordingDatapoints = recordingService.Datapoints;
            }
            recordingService.Datapoints = DatapointsSubscribed;
        }

        private string GetTestCompletedMessage()
        {
            string message;
            // The tests listed here report "<datapoint description> <Successful>". Every other
            // test reports the generic completion text. This is used only for status 0 with no
            // text supplied.
            switch (testID)
            {
                case 0x0D:
                case 0x0F:
                case 0x12:
                case 0x13:
                case 0x15:
                case 0x18:
                case 0x23:
                case 0x24:
                case 0x25:
                case 0x69:

                    message = $"{Datapoint.LongDescription} {Resources.Successful}";
                    break;

                default:
                    message = Resources.TestCompleted;
                    break;
            }
            return message;
        }

        /// <summary>
        /// Handles the parsing the message to complete a test cycle for a step in the test.
        /// </summary>
        /// <param name="subString">Message token to parse.</param>
        private void HandleUpdateSuccess(string[] subString)
        {
            // Field layout: 2 = status (defaults to 0 when missing or empty), 3 = optional message
            // text.
            int index = 2;

            int status = 0;
            if ((index < subString.Length) && !String.IsNullOrEmpty(subString[index]))
            {
                status = Int32.Parse(subString[index++]);  
            }

            string messageText = String.Empty;
            // A text in field 3 overrides the built-in messages for statuses 0, 3, 16 and the
            // default case. It does not override 13, which always replaces it.
            if (subString.Length >= 4)
            {
                messageText = subString[index++];
            }

            switch (status)
            {
                case 0:
                    // Status 0 is a finished test: Start is shown again and the text falls back to
                    // the per-test completion message.
                    StartTestVisible = true;
                    if (String.IsNullOrEmpty(messageText))
                    {
                        messageText = GetTestCompletedMessage();
                    }
                    break;

                // Status 10 shows Start and keeps whatever text was received, even when it is
                // empty.
                case 10:
                    StartTestVisible = true;
                    break;

                case 3:
                    if (String.IsNullOrEmpty(messageText))
                    {
                        messageText = Resources.TestInProgress;
                    }
                    break;

                case 13:
                    // Test 31 gets its own engine-speed wait text. All other tests use the generic
                    // one.
                    if (testID == 31)
                    {
                        messageText = Resources.Fuid_qualityWaitForIncreasedEngineSpeed;
                    }
                    else
                    {
                        messageText = Resources.TestWaitForIncreasedEngineSpeed;
                    }
                    break;

                case 15:
                    // Button has "End Test" text instead of "Continue" for these tests
                    if ((testID == 38) || (testID == 40))
                    {
                        // For example, status 15 with test 38 shows Stop, and the setter hides
                        // Abort and Continue. Test 12 would show Continue instead.
                        StopTestVisible = true;
                    }
                    else
                    {
                        ContinueTestVisible = true;
                    }
                    break;

                case 16:
                    StartTestVisible = true;
                    if (String.IsNullOrEmpty(messageText))
                    {
                        messageText = Resources.TestCompleted;
                    }
                    break;

                // ***************
                // *** Defaults ***
                // ***************

                default:
                    if (String.IsNullOrEmpty(messageText))
                    {
                        messageText = Resources.TestCompleted;
                    }
                    break;
            }

            ProgressText = messageText;
            // Only status 3, still in progress, blocks input.
            TestAcceptingInput = !(status == 3);

            // Only statuses 15 and 16 leave the start-type button enabled. For example, status 0
            // shows Start but leaves it disabled until a 107 message or a label command enables
            // it.
            StartTestEnabled = (status == 15) || (status == 16);

            // Each status update stops the timer. A new 115 timer message is needed to restart it.
            timer?.Stop();

            // Statuses 1 to 14 are acknowledged with "0". Status 0 and statuses 15 and above get
            // no reply.
            if ((status > 0) && (status < 15))
            {
                Module.SendMessageResponse(0, "0");
            }

            // The comparison ignores case through ToLower. When the progress text is the "press
            // start" prompt, the result records the completion text instead.
            testResultsDescription += (ProgressText.ToLower() == Resources.PressStartToBegin.ToLower()
                                           ? $"{Resources.TestCompleted}{Environment.NewLine}"
                                           : $"{ProgressText}{Environment.NewLine}");
        }

        /// <summary>
        /// Handles the error message from the parse.
        /// </summary>
        /// <param name="subString">Message token to parse.</param>
        private void HandleUpdateFailure(string[] subString)
        {
            int index = 2;

            int status = 0;
            // Field 2 holds the status. With no field 2, the status is 0 and the default "failed"
            // text applies.
            if (subString.Length > index)
            {
                status = Int32.Parse(subString[index]);
            }

            string messageText;
            // With a field 3, that text is used as it stands and the status only decides the
            // buttons. For example, ["217","x","4"] shows the incorrect-conditions text, while
            // ["217","x","4","Low voltage"] shows "Low voltage".
            if (subString.Length > 3)
            {
                index++;
                messageText = subString[index++];
            }
            else
            {
                switch (status)
                {
                    case -1:
                        messageText = Resources.TestNotStarted;
                        break;

                    case 2:
                        messageText = Resources.TestAborted;
                        break;

                    case 4:
                        messageText = Resources.TestIncorrectConditions;
                        break;

                    case 5:
                        messageText = Resources.TestNotSupported;
                        break;

                    case 6:
                        messageText = Resources.TestUnKnownResult;
                        break;

                    case 11:
                        messageText = Resources.TestNoResponseFromECU;
                        break;

                    case 14:
                        messageText = Resources.TestConnectionInterruption;
                        break;

                    default:
                        messageText = Resources.TestFailed;
                        break;
                }
            }

            ProgressText = messageText;
            TestAcceptingInput = true;
            timer?.Stop();

            // A connection interruption (status 14) hides and disables Start. Every other status
            // shows and enables it.
            StartTestEnabled = StartTestVisible = !(status == 14);
            testResultsDescription = $"{testResultsDescription}{ProgressText}{Environment.NewLine}";
        }

        /// <summary>
        /// Handles the VCI Set Button text message from the Module.
        /// </summary>
        /// <param name="subString">Message tokens from the Module.</param>
        private void HandleSetLabelCommand(string[] subString)
        {
            int index = 2;
            // Only label id 105 changes a button. Other ids are just acknowledged.
            int lableTextId = Int32.Parse(subString[index++]);

            if (lableTextId == 105)
            {
                GetTextForStartButton(Int32.Parse(subString[index++]));
                // The start-type button becomes enabled exactly when Start itself ended up
                // visible. This copies the visibility GetTextForStartButton left, which stays
                // unchanged for unknown codes.
                StartTestEnabled = StartTestVisible;
            }
            // Every label command is acknowledged with "0", whatever its id.
            Module.SendMessageResponse(0, "0");
        }

        /// <summary>
        /// Processes the SendMessage Error.
        /// </summary>
        /// <param name="subString"></param>
        private void HandleSendMessageError(string[] subString)
        {
            int index = 2;
            // Field layout: 2 = caption, 3 = message, 4 = type, 5 = icon number, and optionally 6
            // = button code and 7 = enabled flag.
            string caption = subString[index++];
            string message = subString[index++];
            if (String.IsNullOrEmpty(message))
            {
                message = Resources.TestUnknownErrorMessage;
            }

            int type = Int32.Parse(subString[index++]);
            int iconType;
            if (String.IsNullOrEmpty(subString[index]))
            {
                // An empty icon field falls back to the error icon. Otherwise the number is cast
                // directly to MessageBoxImage.
                iconType = (int)MessageBoxImage.Error;
            }
            else
            {
                iconType = Int32.Parse(subString[index]);
            }

            // The dialog has no callback, so it only informs the user. The screen then resets to
            // the "press start" state with input allowed.
            var messageDialog = new DialogMessage($"{caption} : {message}", null)
            {
                Icon = (MessageBoxImage)iconType
            };
            Messenger.Default.Send(messageDialog);

            ProgressText = Resources.PressStartToBegin;
            StartTestEnabled = StartTestVisible = true;
            TestAcceptingInput = true;

            // The extra button state applies only when exactly 8 fields arrive and field 6 is the
            // number 107.
            if (subString.Length != 8)
            {
                return;
            }

            int button;
            if (!Int32.TryParse(subString[6], out button)
                || (button != 107))
            {
                return;
            }

            {
                // For example, "…|107|0" disables the start-type button just enabled above, while
                // any nonzero value keeps it enabled.
                StartTestEnabled = (Int32.Parse(subString[7]) != 0);
            }
        }

        /// <summary>
        /// Sets the text of the start button.
        /// </summary>
        /// <param name="buttonTextId">Identifier if start visible, continue, etc...</param>
        private void GetTextForStartButton(int buttonTextId)
        {
            // 0 shows Start, 2 shows Abort, 3 shows Continue and 4 shows Stop, each through
            // setters that hide the opposing buttons. Any other code changes nothing.
            switch (buttonTextId)
            {
                default:
                    break;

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
            }
        }

        /// <summary>
        /// Handles a timer message.
        /// </summary>
        /// <param name="fields">[SETTIMER, timer_no(BYTE), TotalSec(UINT16), TimerDir(BYTE)]</param>
        private void HandleStartTimerMessage(string[] fields)
        {
            // Field layout: 1 = mode, 2 = total seconds. Shorter messages leave the current timer
            // running as it is.
            if (fields.Length < 3)
            {
                return;
            }

            int index = 1;
            // A mode that fails to parse becomes 0. A total that fails to parse throws instead.
            Int32.TryParse(fields[index++], out var timerMode);
            timerTotalSecond = Int32.Parse(fields[index++]);

            // Mode 0 starts counting from 0 and mode 1 from the total. Any other mode keeps the
            // previous counter value.
            switch (timerMode)
            {
                case 0:
                    timerRemainingSecond = 0;
                    break;

                case 1:
                    timerRemainingSecond = timerTotalSecond;
                    break;
            }

            // Handles the tick of the clock.
            timerCounter = (TimerCounterSetting)timerMode;

            // The starting value is shown at once, before the first one-second tick.
            TimerValue = GetTimerInformation();
            // A new timer is created on each timer message. Any timer already in the field is
            // stopped and disposed before it is replaced.
            timer?.Stop();
            timer?.Dispose();
            // The interval is 1000 ms with AutoReset on, so OnTick runs once a second until
            // GetTimerInformation or a handler stops it.
            timer = new Timer(1000);
            timer.Elapsed += OnTick;
            timer.AutoReset = true;
            timer.Start();
        }

        /// <summary>
        /// One second tick of the timer.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">ElapsedEventArgs.</param>
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            // Remaining mode counts down by one. Any other mode counts up by one.
            if (timerCounter == TimerCounterSetting.Remaining)
            {
                timerRemainingSecond--;
            }
            else
            {
                timerRemainingSecond++;
            }
            TimerValue = GetTimerInformation();
        }

        private string GetTimerInformation()
        {
            string message = String.Empty;
            switch (timerCounter)
            {
                case TimerCounterSetting.Elapsed:
                    message = Resources.TimeElapsed;
                    // Counting up stops the timer once the counter reaches the total. For example,
                    // a 30-second total stops on the tick that shows 00:00:30.
                    if (timerRemainingSecond == timerTotalSecond)
                    {
                        timer?.Stop();
                    }
                    break;

                case TimerCounterSetting.Remaining:
                    message = Resources.TimeRemaining;
                    // Counting down stops at 0. The display then shows zeros.
                    if (timerRemainingSecond == 0)
                    {
                        timer?.Stop();
                    }
                    break;
            }

            TimeSpan time = new TimeSpan(0, 0, timerRemainingSecond);
            // A value of zero or less always displays as 00:00:00. For example, 125 seconds gives
            // "<label>: 00:02:05" and 3725 seconds gives "<label>: 01:02:05".
            return (timerRemainingSecond > 0)
                       ? $"{message}: {time.Hours:d2}:{time.Minutes:d2}:{time.Seconds:d2}"
                       : $"{message}: 00:00:00";
        }

        // ****************
        // *** Recording ***
        // ****************

        private void StartRecording()
        {
            // Recording starts only when the service has at least one datapoint and is not already
            // recording. A null list counts as empty.
            if ((recordingService.Datapoints?.Count > 0) && !recordingService.IsRecording)
            {
                recordingService.StartRecording(StartRecordingReason.Test);
            }
        }

        private void StopRecording()
        {
            // The guard means calling this when nothing is recording has no effect.
            if (recordingService.IsRecording)
            {
                recordingService.StopRecording();
            }
        }

        /// <summary>
        /// Adds a test result to the Vehicle History and saves the recording as well.
        /// </summary>
        /// <param name="includeRecording">To Record or not.</param>
        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;

                if (includeRecording)
                {
                    // A recording is attached only when asked for and the service has datapoints.
                    // Its length is taken from ElapsedTime as milliseconds.
                    if (recordingService.Datapoints?.Count > 0)
                    {
                        var recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName()
                                                                  , TimeSpan.FromMilliseconds(
                                                                        recordingService.ElapsedTime));
                        testResult.Recording = recording;
                    }
                }
                // The storage service is resolved on each save rather than kept in a field.
                var service = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                service.AddTestResult(testResult);
                // The description and the result are cleared after every save, so each saved result
                // holds only the text gathered since the previous one and is stored once.
                testResultsDescription = String.Empty;
                testResult = null;
            }
        }
    }
}
