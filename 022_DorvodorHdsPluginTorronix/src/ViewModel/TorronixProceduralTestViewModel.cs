/*
 * Runs one guided engine-module test screen, driven by the string-field messages the module sends
 * and by the user's Start/Stop and Quit buttons. ParseMessage routes each message by its first
 * field: the start message picks the test and its parameters and subscribes to live datapoints,
 * success and failure messages set the button states and progress text, and any other command sets
 * a button or text. Each progress line is appended to testResultsDescription. OnStart either sends
 * the start command or aborts when the button shows another label. OnQuit detaches the handlers
 * and saves the accumulated description into the one VehicleHistoryTestResult that the first start
 * created.
 */
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torronix.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using Timer = System.Timers.Timer;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class TorronixProceduralTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Fires every 1000 ms while enabled;
        /// Elapsed runs on a thread-pool thread.
        /// </summary>
        private readonly Timer timer;
        /// <summary>
        /// Seconds counted by Timer_Elapsed, one per Elapsed event; UpdateTimer(true) resets it to
        /// 0.
        /// </summary>
        private int elapsedTime = 0;
        /// <summary>
        /// Set after a successful piston cooling run so TimerHandlingPistonCooling keeps counting
        /// past 6 seconds; OnStart clears it.
        /// </summary>
        private bool delayTimer = false;
        /// <summary>
        /// Chosen once in the start message; OnStart shows and starts the timer only when this is
        /// true.
        /// </summary>
        private bool showTimer;
        private string timerValue = string.Empty;
        /// <summary>
        /// Each start, abort, success and failure line is appended here, and OnQuit copies the
        /// whole text into testResult.
        /// </summary>
        private string testResultsDescription;
        private ProceduralTestId testId;
        /// <summary>
        /// Filled only for the injector click test; Module_DatapointReceived updates the first
        /// model whose Id matches.
        /// </summary>
        private List<DatapointModel> visibleModels = new List<DatapointModel>();
        /// <summary>
        /// Last associated datapoint whose description ends in the execution-status text;
        /// HandleUpdateFailure uses it to build a failure message when the module sends none.
        /// </summary>
        private IXvdsDatapoint resultDatapoint;
        /// <summary>
        /// Created on the first start and reused by later starts, so several runs go into one
        /// record; it stays null until Start is pressed, and OnQuit then saves nothing.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Controller for TestMenuView
        /// </summary>
        public TorronixProceduralTestViewModel()
        {
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;
            StartText = Base.Properties.Resources.Start;
            InjectorClickDataModels = new ObservableCollection<InjectorClickDataModel>();
            ProgressText = Base.Properties.Resources.PressStartToBegin;
            // Created stopped; UpdateTimer decides when it runs.
            timer = new Timer(1000) { AutoReset = true, Enabled = false };
            timer.Elapsed += Timer_Elapsed;

            // this is in the constructor for design time testing
            if (IsInDesignModeStatic)
            {
                TimerValue = "00:00:00";
                var inj = new InjectorClickDataModel()
                {
                    InjectorStatus = new DatapointModel() { Description = "Injector n", ValueWithUnit = "OK" },
                    SpillValveStatus = new DatapointModel() { ValueWithUnit = "OK" },
                    NeedleControlValve = new DatapointModel() { ValueWithUnit = "OK" }
                };
                // The same model instance is used six times, only to fill the designer preview.
                InjectorClickDataModels =
                    new ObservableCollection<InjectorClickDataModel>()
                    {
                        inj,inj,inj,inj,inj,inj
                    };
                ShowInjectorClickData = true;
            }
        }

        public string TimerValue
        {
            get => timerValue;
            set => Set(ref timerValue, value);
        }

        /// <summary>
        /// Plain auto-property with no change notification of its own; it is raised by hand in
        /// OnStart, as ShowInjectorClickData is in GetAssociatedParameters.
        /// </summary>
        public bool TimerVisible { get; set; }

        public bool PrintOptionAvailable { get; set; }

        public bool ShowInjectorClickData { get; set; }

        public ObservableCollection<InjectorClickDataModel> InjectorClickDataModels { get; set; }

        /// <summary>
        /// Parse the message
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            // A null or empty message is ignored.
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            short messageId;
            // A first field that is not a number is ignored, so HandleExtendedCommand only sees
            // ids that parse as short.
            if (!short.TryParse(fields[0], out messageId))
            {
                return;
            }

            switch (messageId)
            {
                case (short)TestResultsCommand.StartSpecialTest:
                    HandleStartSpecialTestMessage(fields);
                    break;

                case (short)TestResultsCommand.UpdateSuccess:
                    HandleUpdateSuccess(fields);
                    break;

                case (short)TestResultsCommand.UpdateFailure:
                    HandleUpdateFailure(fields);
                    break;

                case (short)TestMenuCommand.SendMessageError:
                    HandleSendMessageError(fields);
                    break;

                // Every id not matched above is treated as a command from HandleExtendedCommand's
                // set.
                default:
                    HandleExtendedCommand(fields);
                    break;
            }
        }

        private void HandleStartSpecialTestMessage(string[] subString)
        {
            // Field layout: [0] message id, [1] skipped, [2] result datapoint id, [3] associated
            // category id, [4] test id.
            int ptr = 2;        // go into next position in msg string

            Datapoint = Module.CreateDatapoint(uint.Parse(subString[ptr++]));       // Test result datapoint
            Datapoint.UpdateDescriptions();
            var associatedCatId = int.Parse(subString[ptr++]);      // Test associated parameter category id
            testId = (ProceduralTestId)int.Parse(subString[ptr++]);     // Test id
            // Must follow the testId assignment, because GetAssociatedParameters picks its layout
            // by testId.
            GetAssociatedParameters(associatedCatId);

            // if Piston cooling or DPF - regeneration, get the timer
            if (testId == ProceduralTestId.PistonCooling ||
                (testId == ProceduralTestId.DPFRegeneration && Module.GetDatapoint(20000).Id == Datapoint.Id))
            {
                showTimer = true;
            }

            // These two tests only display parameters, so Start stays disabled.
            if (testId == ProceduralTestId.TorronixFuelConsumptionData ||
                testId == ProceduralTestId.WarmHoldFunction)
            {
                StartTestEnabled = false;
                ProgressText = Properties.Resources.YouCanOnlyViewParametersBelow;
            }

            // Added here and removed in OnQuit.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
        }

        private void HandleUpdateSuccess(string[] subString)
        {
            // Field layout: [2] optional action id, [3] optional message text.
            int ptr = 2;        // go into next position in msg string

            int actionId = 0;
            if (ptr < subString.Length)
            {
                actionId = int.Parse(subString[ptr++]);
            }

            string message = string.Empty;
            // Length is at least 4 only when field [2] was read, so ptr is 3 here.
            if (subString.Length >= 4)
            {
                message = subString[ptr++];
            }

            QuitTestEnabled = true;

            // set Start button to start
            if (actionId == 0)
            {
                StartText = Base.Properties.Resources.Start;
                if (string.IsNullOrEmpty(message))
                {
                    message = Base.Properties.Resources.TestCompleted;
                }

                if (testId == ProceduralTestId.NOxConversion)
                {
                    DisplayNOxConversionTestResults();
                }
            }
            else if (string.IsNullOrEmpty(message))
            {
                message = Base.Properties.Resources.TestCompleted;
            }

            QuitTestEnabled = true;
            ProgressText = message;
            UpdateTimer(false);

            // After completion a test cannot be started again, except the warm hold function test.
            if (actionId == 0 && testId != ProceduralTestId.WarmHoldFunctionTest)
            {
                StartTestEnabled = false;
            }

            // Restarts the count at 0 with delayTimer set, so TimerHandlingPistonCooling enables
            // Start again only after 58 seconds.
            if (testId == ProceduralTestId.PistonCooling)
            {
                delayTimer = true;
                UpdateTimer(true);
                StartTestEnabled = false;
            }

            testResultsDescription += ProgressText + Environment.NewLine;
            // Action ids 1 to 14 are acknowledged with a no-user-response reply. For example, 14
            // is acknowledged, while 0 and 15 are not.
            if (actionId > 0 && actionId < 15 && testId != ProceduralTestId.WarmHoldFunctionTest)
            {
                Module.SendMessageResponse((short)UserResponseType.NoUserResponse, string.Empty);        // send no user response
            }
        }

        private void HandleUpdateFailure(string[] subString)
        {
            int ptr = 2;        // go into next position in msg string

            // Field layout: [2] optional action id, [3] optional message text.
            int actionId = subString.Length > 2 ? int.Parse(subString[ptr]) : 0;

            string message = string.Empty;
            QuitTestEnabled = true;

            if (subString.Length > 3)
            {
                ptr++;
                message = subString[ptr++];
            } // if no message from the module, make one (for DPF regen and CEV)
            else if (resultDatapoint != null && (actionId == 94 || testId == ProceduralTestId.DPFRegeneration))
            {
                resultDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                message = $"{Datapoint.LongDescription} {Properties.Resources.FailedWithColon} {resultDatapoint.Value}";
            }
            else if (testId != ProceduralTestId.DPFRegeneration)
            {
                // else if not DPF regen, there is no message, so print Test failed (else where in code)
                message = Base.Properties.Resources.TestFailed;
            }

            QuitTestEnabled = true;
            ProgressText = message;
            // The injector click test always shows the error-detected text, and that text, not the
            // module message, is what gets logged below.
            if ( testId == ProceduralTestId.InjectorClickTest)
            {
                ProgressText = Properties.Resources.ErrorDetected;
            }
            UpdateTimer(false);

            // if not day or night test, start button is Start
            if (actionId != 14)
            {
                StartTestEnabled = true;
                StartText = Base.Properties.Resources.Start;
            }

            testResultsDescription += ProgressText + Environment.NewLine;
        }

        private void HandleExtendedCommand(string[] subString)
        {
            // Field layout: [0] command id, [1] value.
            int ptr = 0;            // go into next position in command string
            // Field [0] already parsed as a short in ParseMessage, so this parse succeeds.
            var command = int.Parse(subString[ptr++]);
            switch (command)
            {
                case (int)OnHighwayCommand.SetStartButtonText:
                    var btnValue = subString[ptr];
                    StartText = btnValue;
                    // Start stays enabled only while the label differs from the Start text, that
                    // is, while the button acts as Stop.
                    StartTestEnabled = btnValue.CompareTo(Base.Properties.Resources.Start) != 0;

                    // For these three tests the module controls Quit separately; for the others,
                    // Quit is enabled exactly when Start is disabled.
                    if (testId != ProceduralTestId.NOxConversion &&
                        testId != ProceduralTestId.ExhaustAftSystemActiveDiagnostic &&
                        testId != ProceduralTestId.CompressionBrakeTest)
                    {
                        QuitTestEnabled = !StartTestEnabled;
                    }
                    break;

                case (int)OnHighwayCommand.SetProgressText:
                    // Set progress text
                    ProgressText = subString[ptr];
                    break;

                case (int)OnHighwayCommand.EnableStartTest:
                    // Set Start button enabled/disabled
                    var enableStart = subString[ptr].Equals("1") ? true : false;
                    StartTestEnabled = enableStart;
                    break;

                case (int)OnHighwayCommand.EnableQuitTest:
                    // Set Quit button enabled/disabled
                    var enableQuit = subString[ptr].Equals("1") ? true : false;
                    QuitTestEnabled = enableQuit;
                    break;
            }
            // Every extended command, including an unknown one, is acknowledged with a
            // no-user-response reply.
            Module.SendMessageResponse((short)UserResponseType.NoUserResponse, string.Empty);
        }

        /// <summary>
        /// Handle datapoint access error
        /// </summary>
        /// <param name="subString"></param>
        private void HandleSendMessageError(string[] subString)
        {
            // Field layout: [2] caption, [3] error text, [4] command id, [5] request type.
            int ptr = 2;        // go into next position in msg string

            var caption = subString[ptr++];
            var error = subString[ptr++];
            if (string.IsNullOrEmpty(error))
            {
                error = Base.Properties.Resources.TestUnknownErrorMessage;
            }

            // not used
            var commandId = int.Parse(subString[ptr++]);
            var requestType = int.Parse(subString[ptr]);

            // Shown as "caption : error", then the buttons are reset so the test can be started
            // again.
            var message = caption + " : " + error;
            Messenger.Default.Send(new DialogMessage(message, null)
            {
                Button = MessageBoxButton.OK,
                Icon = MessageBoxImage.Asterisk
            });

            QuitTestEnabled = true;
            ProgressText = string.Empty;
            StartTestEnabled = true;
            StartText = Base.Properties.Resources.Start;
        }

        private void DisplayNOxConversionTestResults()
        {
            // Looks up the results category by a case-insensitive match of its description; if no
            // category matches, the list stays empty and no dialog is shown.
            List<IXvdsDatapoint> results = new List<IXvdsDatapoint>();
            var categories = Module.GetCategories(XvdsCategoryType.Tests, true);
            var cat = Properties.Resources.NOxConversionTestResultsCategoryName;
            foreach (var category in categories)
            {
                if (category.Description.ToLower() == cat.ToLower())
                {
                    results = category.GetDatapoints().ToList();
                    break;
                }
            }

            if (results == null || results.Count == 0)
            {
                return;
            }

            // NOx conversion only shows when test COMPLETE
            Module.SubscribeDatapoints(results);
            // Blocks the calling thread for 2 seconds so the newly subscribed datapoints can
            // receive values before they are read.
            Thread.Sleep(2000);     // wait for results to update

            string str = Properties.Resources.ResultsUppercase + Environment.NewLine + Environment.NewLine;

            foreach (var point in results)
            {
                // get info for display
                point.UpdateDescriptions();
                point.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            }

            // Needs at least 13 datapoints in the category, and each row has its own fixed run of
            // spaces between the description and the value.
            str += results[0].LongDescription + "     " + results[0].ValueWithUnit + " " + Environment.NewLine;
            str += results[1].LongDescription + "            " + results[1].ValueWithUnit + " " + Environment.NewLine;
            str += results[2].LongDescription + "               " + results[2].ValueWithUnit + " " + Environment.NewLine;
            str += results[3].LongDescription + "     " + results[3].ValueWithUnit + " " + Environment.NewLine;
            str += results[4].LongDescription + "       " + results[4].ValueWithUnit + " " + Environment.NewLine;
            str += results[5].LongDescription + "    " + results[5].ValueWithUnit + " " + Environment.NewLine;
            str += results[6].LongDescription + "      " + results[6].ValueWithUnit + " " + Environment.NewLine;
            str += results[7].LongDescription + "      " + results[7].ValueWithUnit + " " + Environment.NewLine;
            str += results[8].LongDescription + "    " + results[8].ValueWithUnit + " " + Environment.NewLine;
            str += results[9].LongDescription + "      " + results[9].ValueWithUnit + " " + Environment.NewLine;
            str += results[10].LongDescription + "            " + results[10].ValueWithUnit + " " + Environment.NewLine;
            str += results[11].LongDescription + "              " + results[11].ValueWithUnit + " " + Environment.NewLine;
            str += results[12].LongDescription + "   " + results[12].ValueWithUnit + " " + Environment.NewLine;

            Messenger.Default.Send(new DialogMessage(str, null)
            {
                Button = MessageBoxButton.OK,
                Icon = MessageBoxImage.Asterisk
            });

            // Subscribed only for as long as the result dialog is built.
            Module.UnsubscribeDatapoints(results);
        }

        private void GetAssociatedParameters(int associatedCatId)
        {
            // in InjectorClickTest, the datapoints are displayed in a horizontal layout -
            // using the InjectorClickDataModel class
            if (testId == ProceduralTestId.InjectorClickTest)
            {
                if (associatedCatId == 0)      //  if no associated parameter category ID, return
                {
                    return;
                }

                PopulateAssociatedParameters(associatedCatId, false);       // the intermal datapoint order is off, so we need to reorder it
                var associatedDatapoints = GetAssociatedCategoryDatapoints(associatedCatId);

                // Six injectors, mapped by category position: status at i+1, spill valve at 2i+7,
                // needle control valve at 2i+8. For example, i = 2 uses points 3, 11 and 12, and
                // the whole loop needs at least 19 points.
                for (int i = 0; i < 6; ++i)
                {
                    var click = new InjectorClickDataModel()
                    {
                        InjectorStatus = associatedDatapoints[i + 1],
                        SpillValveStatus = associatedDatapoints[(i * 2) + 7],
                        NeedleControlValve = associatedDatapoints[(i * 2) + 8]
                    };
                    click.Description = click.InjectorStatus.Description;

                    InjectorClickDataModels.Add(click);
                    // Registered so live datapoint updates reach the horizontal injector rows.
                    visibleModels.AddRange(new DatapointModel[]
                    {
                        click.InjectorStatus,
                        click.SpillValveStatus,
                        click.NeedleControlValve
                    });
                }

                ShowInjectorClickData = true;
                RaisePropertyChanged(() => ShowInjectorClickData);
            }
            else
            {
                PopulateAssociatedParameters(associatedCatId);
                // Datapoints whose description ends in the execution-status text are taken out of
                // the displayed list, and the last of them is kept as the result datapoint.
                var removeDataPoints = GetAssociatedCategoryDatapoints(associatedCatId)
                      .Where(p => p.Datapoint.LongDescription.EndsWith(Properties.Resources.Executionstatus, StringComparison.CurrentCultureIgnoreCase)).ToList();

                if (removeDataPoints?.Count > 0)
                {
                    resultDatapoint = removeDataPoints.Last().Datapoint;
                }

                removeDataPoints.ForEach(p => ParameterList.Datapoints.Remove(p));
            }
        }

        /// <summary>
        /// Unhooking Elapsed before stopping the timer keeps later ticks from changing the display
        /// during shutdown.
        /// </summary>
        protected override void OnQuit()
        {
            // Cleanup in DiagnosticMenuViewModel sets quit button to false
            // so we cannot access the values easill
            timer.Elapsed -= Timer_Elapsed;
            UpdateTimer(false);
            Module.DatapointReceived -= Module_DatapointReceived;

            // Saves a record only if Start was pressed at least once, with every logged line as
            // its description.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                var storage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }

            base.OnQuit();
        }

        /// <summary>
        /// Handle the start command - start the test, do not exit dialog
        /// </summary>
        /// <returns></returns>
        protected override void OnStart()
        {

            // Quit is disabled while a start or abort is handled; the paths that return early for
            // NOxConversion set it back.
            QuitTestEnabled = false;
            delayTimer = false;

            // the button text is not currently Start, then the user has clicked the 
            // Stop text
            if (!StartText.Equals(Base.Properties.Resources.Start))
            {
                // update DB with abort
                testResultsDescription += Base.Properties.Resources.TestAborted + Environment.NewLine;
                HandleAbort();
                return;
            }

            if (testId == ProceduralTestId.PistonCooling)
            {
                var message = Properties.Resources.PistonCoolingValveActivated8Seconds;
                Messenger.Default.Send(new DialogMessage(message, null)
                {
                    Button = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Asterisk
                });
            }

            if (testId == ProceduralTestId.NOxConversion)
            {
                // Defaults to Cancel, so the test starts only if the dialog receiver calls the
                // callback with Yes during Send.
                MessageBoxResult resultDialog = MessageBoxResult.Cancel;

                DialogMessage dialogMsg = new DialogMessage(
                    string.Format(Properties.Resources.TestMustProceedUninterrupted,Environment.NewLine),
                    (messageBoxResult) =>
                    {
                        resultDialog = messageBoxResult;
                    })
                {
                    Button = MessageBoxButton.YesNo,
                    Caption = Dorvodor.Hds.Plugin.Base.Properties.Resources.Warning,
                    Icon = MessageBoxImage.Exclamation
                };

                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(dialogMsg);

                if (resultDialog != MessageBoxResult.Yes)
                {
                    QuitTestEnabled = true;
                    return;
                }
            }

            StartTestEnabled = false;
            ProgressText = GetTestInProgressText();

            if  (showTimer)
            {
                TimerVisible = true;
                RaisePropertyChanged(() => TimerVisible);
                UpdateTimer(true);
            }

            QuitTestEnabled = false;
            // Created only once, so later starts add to the same record.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            testResultsDescription += Base.Properties.Resources.TestStarted + Environment.NewLine;
            // format the start msg
            var msgBody = string.Format("{0:d}§{1:d}", TestCommand.StartTest, 0);
            Module.SendMessageResponse((short)UserResponseType.NoUserResponse, msgBody);
        }

        /// <summary>
        /// Sets the module's abort flag and leaves Start disabled until a later module message
        /// enables it.
        /// </summary>
        private void HandleAbort()
        {
            // send abort flag
            Module.SetAbortFlag(true);

            StartText = Base.Properties.Resources.Start;
            StartTestEnabled = false;
            UpdateTimer(false);
        }

        /// <summary>
        /// Get the progress text when the test is in progress
        /// </summary>
        /// <returns></returns>
        private string GetTestInProgressText()
        {
            switch (testId)
            {
                case ProceduralTestId.DefHoseResistorHeaters:
                    return Properties.Resources.HeatingActive;

                case ProceduralTestId.DefHeatingValve:
                    return Base.Properties.Resources.Active; // "Active;

                case ProceduralTestId.ExhaustAftSystemActiveDiagnostic:
                case ProceduralTestId.CompressionBrakeTest:
                    return Properties.Resources.TestInProgressMustProceedUninterrupted; // "Test is In Progress, Test must proceed uninterrupted;

                default:
                    // Every test not listed above shows its datapoint description followed by the
                    // in-progress text.
                    return Datapoint.LongDescription + " " + Base.Properties.Resources.InProgress;
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // A datapoint with Udi 147 updates the progress text with the DPF regeneration status,
            // whatever test is running.
            if (e.Datapoint.Udi == 147) // Get DPF regen status during test
            {
                ProgressText = Properties.Resources.DPFRegenerationStatus + " : " + e.Datapoint.Value;
            }

            // Only the first model with a matching Id is updated; for tests other than injector
            // click the list is empty.
            foreach (DatapointModel dataModel in visibleModels)
            {
                if (e.Datapoint.Id == dataModel.Id)
                {
                    dataModel.UpdateDatapoint(e.Datapoint);     // for day/night this is a dataModel
                    return;
                }
            }
        }

        #region Timer Management

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // TimeSpan formatting gives hours:minutes:seconds; for example, 75 events show
            // "00:01:15". The value is set from the timer thread.
            elapsedTime++;
            var timeValue = TimeSpan.FromSeconds(elapsedTime);
            TimerValue = timeValue.ToString();

            if (testId == ProceduralTestId.PistonCooling)
            {
                TimerHandlingPistonCooling(elapsedTime);
            }
        }

        /// <summary>
        /// Handle the timer for the 8 second delay after piston cooling is turned off
        /// </summary>
        /// <param name="elapsedTime"></param>
        private void TimerHandlingPistonCooling(int elapsedTime)
        {
            // if test programming has allowed another start, we are done
            if (elapsedTime > 6 && !delayTimer)
            {
                timer.Enabled = false;
            }

            // 59 seconds; 56 + 2 second margin for error
            if (elapsedTime > 58)
            {
                timer.Enabled = false;
                StartTestEnabled = true;
            }
        }

        /// <summary>
        /// Update the timer
        /// </summary>
        /// <param name="startTimer"></param>
        private void UpdateTimer(bool startTimer)
        {
            // Stopping leaves the last value on screen; only a start resets it to zero.
            timer.Enabled = startTimer;
            if (startTimer)
            {
                elapsedTime = 0;
                TimerValue = "00:00:00";
            }       // else
                    // timer display will reset on the next test
        }
        #endregion
    }
}
