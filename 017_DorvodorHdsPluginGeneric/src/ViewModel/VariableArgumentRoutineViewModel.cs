/*
 * Runs a module routine that takes user-entered arguments, and keeps the screen's start, stop and
 * quit controls in step with it. ParseMessage reads the module's TestInit message to learn the
 * status datapoint, category, test id and argument definitions, and then reacts to TestUpdate,
 * TestFailed and TestIgnOff messages. OnStart sends TestStart, either at once or after a countdown
 * driven by a 200 ms timer, and OnStop sends TestEnd. Short-lived wait threads poll the status
 * datapoint until the routine reports active or inactive, and an auto-shutdown thread counts down
 * the run time and sends TestEnd when it runs out. UpdateView turns the status into control states
 * through the per-test rules in IsActive and IsInactive. Notes on arguments, outcomes and stops
 * build up in testResultDescription and are written to vehicle history, with a recording when that
 * is enabled.
 */
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class VariableArgumentRoutineViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor. Its Datapoints list is swapped for the subscribed
        /// datapoints in HandleStartTestCommand and put back in Cleanup.
        /// </summary>
        private readonly Common.Services.IRecordingService recordingService;
        /// <summary>
        /// Background countdown thread running Thread_AutoShutdown. A new one is created for each
        /// countdown, and callers stop it by setting autoShutdownThreadStopSignal and then joining
        /// it.
        /// </summary>
        private System.Threading.Thread autoShutdownThread;
        /// <summary>
        /// True while Thread_WaitForTestActive or Thread_WaitForTestInactive is polling. UpdateView
        /// returns at once while it is set, so datapoint events cannot overwrite the control states
        /// the wait thread has chosen. The wait thread clears it just before its own final
        /// UpdateView call.
        /// </summary>
        private bool waitThreadActive;
        /// <summary>
        /// Set when the status reports active and cleared when it reports inactive. For AFTFillTest
        /// this flag is the whole activity state: IsActive returns it, and TestUpdate replies
        /// toggle it.
        /// </summary>
        private bool testStarted;
        /// <summary>
        /// Set by StartAutoShutdownThread before it starts the countdown thread, and cleared by
        /// Thread_AutoShutdown when it ends. The
        /// stop-and-join code checks it so it never joins a thread that is not running, and
        /// StartAutoShutdownThread checks it so it does not start a second countdown.
        /// </summary>
        private bool autoShutdownThreadActive;
        /// <summary>
        /// The category datapoint whose description ends with the status word. When it is null, the
        /// routine has no status and its progress comes only from TestUpdate and TestFailed
        /// replies.
        /// </summary>
        private IXvdsDatapoint statusDatapoint;
        /// <summary>
        /// Created from the same id as Datapoint. Its LongDescription is the prefix of the progress
        /// messages for tests that have no status datapoint.
        /// </summary>
        private IXvdsDatapoint testDp;
        /// <summary>
        /// Manual-reset event. Setting it wakes the countdown's one-second wait early and ends the
        /// loop. StartAutoShutdownThread resets it before it starts each countdown, so a signal from
        /// an earlier countdown does not carry over.
        /// </summary>
        private readonly System.Threading.ManualResetEvent autoShutdownThreadStopSignal = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Parsed from the TestInit message. It selects the per-test rules used throughout the
        /// class.
        /// </summary>
        private VariableArgumentTestId testId;
        /// <summary>
        /// Flipped on every TestUpdate reply because FanOverride has no status datapoint: the first
        /// reply means it started, the next means it ended.
        /// </summary>
        private bool fanOverrideTestActive;
        /// <summary>
        /// Flipped on every TestUpdate reply in the same way as fanOverrideTestActive, because
        /// StarterLockout has no status datapoint.
        /// </summary>
        private bool starterLockoutTestActive;
        /// <summary>
        /// Set by Thread_WaitForTestActive once IsTestInitiated confirms the start, and cleared
        /// when the status turns inactive. It gates the DefLeakTest retry-limit rules together with
        /// testStopped.
        /// </summary>
        private bool testInitiated;
        /// <summary>
        /// Set by OnStop and cleared by OnStart and by the inactive branch of UpdateView. It also
        /// makes AFTFillTest report aborted rather than completed.
        /// </summary>
        private bool testStopped;
        private string timeRemaining;
        /// <summary>
        /// Running log of arguments, starts, stops and failures. AddTestResultToVehicleHistory
        /// copies it into testResult and then empties it.
        /// </summary>
        private string testResultDescription;
        /// <summary>
        /// Created on the first OnStart and kept afterwards, so later starts and Cleanup write
        /// further results under the same object.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Set only in HandleStartTestCommand, for particular module and test combinations. When
        /// true, starting records the subscribed datapoints and the recording is attached to the
        /// history entry.
        /// </summary>
        private bool includeRecordingInTestResult;
        private int associatedCategoryId;
        /// <summary>
        /// Countdown length in seconds, worked out by GetAutoShutdownThreadRunTime just before the
        /// thread starts. Thread_AutoShutdown reads it when it builds its time span.
        /// </summary>
        private int autoshutdownThreadRunTime;
        /// <summary>
        /// Timer for a delayed start. It is disposed once TestStart has been sent, when the status
        /// turns active, when OnStart restarts, or when OnStop cancels the delay.
        /// </summary>
        private System.Threading.Timer timerDelayStartTest;
        private DateTime delayedStartBeginTime;
        private DateTime delayedStartCurrentTime;
        /// <summary>
        /// Length of the requested delay, taken from the delay argument in whole seconds.
        /// </summary>
        private TimeSpan delayedStartTimeSpan;
        /// <summary>
        /// True between the first timer tick and the moment TestStart is sent. While it is true,
        /// OnStop cancels the countdown on this side instead of sending TestEnd to the module.
        /// </summary>
        private bool delayStartCanBeStopped;
        /// <summary>
        /// Looked up only for QuickAftDosingSystemTest. When its value parses to 0 while that test
        /// is active, Module_DatapointReceived sends TestEnd.
        /// </summary>
        private IXvdsDatapoint intakeAirOverrideTimeRemainingDatapoint;
        /// <summary>
        /// Makes the DefLeakTest retry-limit dialog appear at most once for this view model.
        /// Nothing sets it back to true.
        /// </summary>
        private bool displayMessage = true;
        private bool intakeAirTestIsActive;
        /// <summary>
        /// The single "0" or "1" argument sent with TestStart for QuickAftDosingSystemTest. It is
        /// sent back with TestEnd; while it is null, StopIntakeAirHeaterTest sends nothing.
        /// </summary>
        private string[] intakeAirSavedTestArgs;
        /// <summary>
        /// Created on first access to StopTestCommand.
        /// </summary>
        private ICommand stopCommand;
        /// <summary>
        /// The recording service's datapoint list from before HandleStartTestCommand replaced it.
        /// Cleanup puts it back.
        /// </summary>
        private IList<IXvdsDatapoint> originalRecordingDatapoints;
        private bool argumentsEditable = true;

        public VariableArgumentRoutineViewModel()
        {
            Arguments = new ObservableCollection<TestArgumentModel>();

            // The screen starts with the default "press start" text until a status or reply
            // replaces it.
            ProgressText = BaseResources.StartTestDefaultStatus;

            // Sample arguments, one of each kind (enumerated, string and numeric), so the designer
            // has something to lay out. None of this runs at runtime.
            if (IsInDesignMode == true)
            {
                Arguments.Add(
                    new TestArgumentModel()
                    {
                        IsEnumerated = true,
                        Description = "Argument one",
                        Enumerations = new ObservableCollection<string>() { "one", "two", "three" }
                    });
                Arguments.Add(
                    new TestArgumentModel()
                    {
                        IsString = true,
                        Description = "Argument two",
                        Length = 13,
                        Value = "string val"
                    });
                Arguments.Add(
                    new TestArgumentModel()
                    {
                        IsNumeric = true,
                        Description = "Argument three",
                        Minimum = "10",
                        Maximum = "15",
                        Units = "rpm",
                        Value = "12"
                    });
                TimeRemaining = Dorvodor.Hds.Plugin.Base.Properties.Resources.TimeRemaining + ": 00:00:15";
            }

            // Resolved after the design-mode block, so a recording service must be registered in
            // design mode as well.
            recordingService = CommonServiceLocator.ServiceLocator.Current.GetInstance<Common.Services.IRecordingService>();
        }

        /// <summary>
        /// Written once a second by the auto-shutdown thread and cleared when that thread ends.
        /// </summary>
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value); }
        }

        /// <summary>
        /// Filled by HandleStartTestCommand. The order matters: values are joined in this order,
        /// separated by §, into the TestStart message.
        /// </summary>
        public ObservableCollection<TestArgumentModel> Arguments { get; set; }

        public bool ArgumentsEditable
        {
            get { return argumentsEditable; }
            set { Set(ref argumentsEditable, value); }
        }

        /// <summary>
        /// Raises no change notice of its own. HandleStartTestCommand raises one after it has
        /// filled Arguments.
        /// </summary>
        public bool HasArgument
        {
            get { return (Arguments.Count > 0); }
        }

        public override ICommand StopTestCommand
        {
            get
            {
                if (stopCommand == null)
                {
                    // CanStopTest decides whether stop is enabled, so it follows StartTestEnabled
                    // rather than a separate flag.
                    stopCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnStop, CanStopTest);
                }

                return stopCommand;
            }
        }

        /// <summary>
        /// Saves a pending result before teardown. If a recording is still running and recordings
        /// are included, it is stopped first so the finished file can be attached. Otherwise the
        /// description is saved without a recording.
        /// </summary>
        public override void Cleanup()
        {
            if (timerDelayStartTest != null)
            {
                timerDelayStartTest.Dispose();
                timerDelayStartTest = null;
            }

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

            // Puts back the recording datapoints that were in place before HandleStartTestCommand
            // replaced them. Before that command nothing was replaced and the list is left as it is.
            if (originalRecordingDatapoints != null)
            {
                recordingService.Datapoints = originalRecordingDatapoints;
            }
            // Unsubscribing keeps module events from reaching this view model after teardown.
            Module.DatapointReceived -= Module_DatapointReceived;

            base.Cleanup();
        }

        /// <summary>
        /// Runs for every datapoint the module pushes. It refreshes the texts first, so UpdateView
        /// and the timer check read current descriptions.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            e.Datapoint.UpdateDescriptions();
            e.Datapoint.UpdateAttributes(DatapointAttributes.Value);

            // Only a change to the status datapoint re-evaluates the control states. Other
            // datapoints just refresh their text.
            if (statusDatapoint != null)
            {
                if (e.Datapoint.Id == statusDatapoint.Id)
                {

                    UpdateView();
                }
            }

            if (testId == VariableArgumentTestId.QuickAftDosingSystemTest)
            {
                // Close valve when intake air overide test timer has expired
                if (e.Datapoint.Id == intakeAirOverrideTimeRemainingDatapoint?.Id)
                {
                    if (intakeAirTestIsActive)
                    {
                        int timer;
                        // A value that is not a number is ignored. Only an exact 0 sends the stop
                        // message, with the argument saved at start.
                        if (int.TryParse(e.Datapoint.Value, out timer))
                        {
                            if (timer == 0)
                            {
                                StopIntakeAirHeaterTest(intakeAirSavedTestArgs);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Uses a per-test rule to decide whether the routine counts as running. Status-less tests
        /// use their toggled flags and AFTFillTest uses testStarted; the rest compare the status
        /// value with literals or resource strings.
        /// </summary>
        private bool IsActive()
        {
            switch (testId)
            {           
                case VariableArgumentTestId.FanOverride:
                    return fanOverrideTestActive;

                case VariableArgumentTestId.StarterLockout:
                    return starterLockoutTestActive;

                case VariableArgumentTestId.ServiceHystTest:
                    return (statusDatapoint.Value == Resources.ServiceHystActive);

                case VariableArgumentTestId.IntrusiveAftDosingSystemTest:
                    return (statusDatapoint.Value == "AFT Dosing System Test" || statusDatapoint.Value == "AFT Injector Leak Test" ||
                            statusDatapoint.Value == "AFT Shutoff Valve Test" || statusDatapoint.Value == "Delay" || statusDatapoint.Value == "Active");

                case VariableArgumentTestId.DigitalInternalDpf:
                case VariableArgumentTestId.FlowAssistFilterCleaningTest:
                    return (statusDatapoint.Value == Resources.DoserPrimed || statusDatapoint.Value == Resources.Primed);

                case VariableArgumentTestId.DefLeakTest:
                    // While a DefLeakTest is initiated and not yet stopped, the retry-limit status
                    // still counts as active. The module message is shown in a dialog the first
                    // time only.
                    if (testInitiated && !testStopped)
                    {
                        if (statusDatapoint.Value == Resources.RetryLimitReached)
                        {
                            if (displayMessage)
                            {
                                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage(BaseResources.DEFLeakMaxLimitReached, null));
                            }
                            displayMessage = false;
                            return true;
                        }
                    }

                    return (statusDatapoint.Value == Resources.DoserPrimed);
                case VariableArgumentTestId.AirPressureReleaseValveTest:
                    return (statusDatapoint.Value == Resources.DosingState || statusDatapoint.Value == Resources.Active);

                case VariableArgumentTestId.MPGaugeTest:
                    // Compared in upper case, so "on", "On" and "ON" all count when OnUpperCase is
                    // upper case.
                    return (statusDatapoint?.Value.ToUpper() == Resources.OnUpperCase)
                    || (statusDatapoint.Value.ToUpper() == Resources.OpenUpperCase);

                case VariableArgumentTestId.AFTFillTest:
                    return testStarted;
                default: // All other tests
                    // Any other test is active when the trimmed status equals ActiveLowerCase,
                    // ignoring case.
                    return statusDatapoint.Value.Trim().ToLower().Equals(Resources.ActiveLowerCase, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Not simply the opposite of IsActive: a status can match neither rule, and UpdateView
        /// treats that as a transition. For ForcedDeFouling, for example, "Inactive", "Test
        /// Successful" and "Test Failed" all count as inactive, so the end of the routine is
        /// recognised whatever its outcome.
        /// </summary>
        private bool IsInactive()
        {
            switch (testId)
            {
                case VariableArgumentTestId.FanOverride:
                    return !fanOverrideTestActive;

                case VariableArgumentTestId.StarterLockout:
                    return !starterLockoutTestActive;

                case VariableArgumentTestId.IntrusiveAftDosingSystemTest:
                    return (statusDatapoint.Value == BaseResources.Inactive ||
                            statusDatapoint.Value == BaseResources.NotActive ||
                            statusDatapoint.Value == BaseResources.TestCompleted ||
                            statusDatapoint.Value == BaseResources.TimerExpired);

                case VariableArgumentTestId.AftFillComplete:
                    return (statusDatapoint.Value == "Inactive" || statusDatapoint.Value == "Not Active" ||
                            statusDatapoint.Value == "Failed" || statusDatapoint.Value == "Install Required" ||
                            statusDatapoint.Value == "Install Complete" || statusDatapoint.Value == "Calibration Complete");

                case VariableArgumentTestId.DeviceOutsideReset:
                    return (statusDatapoint.Value == "Inactive" || statusDatapoint.Value == "Test Pass" || statusDatapoint.Value == "Test Fail");

                case VariableArgumentTestId.AirPressureReleaseValveTest:
                    return (statusDatapoint.Value == Resources.DoserPurging || statusDatapoint.Value == BaseResources.Inactive ||
                        statusDatapoint.Value == BaseResources.NotActive);

                case VariableArgumentTestId.DefLeakTest:
                    // After the user has stopped an initiated DefLeakTest, the retry-limit status
                    // counts as inactive, so the stop wait can finish on it.
                    if (testStopped && testInitiated)
                    {
                        if (statusDatapoint.Value.Trim().ToLower() == Resources.RetryLimitReachedLowerCase)
                        {
                            return true;
                        }
                    }
                    return (statusDatapoint.Value.Trim().ToLower() == BaseResources.InactiveLowerCase || statusDatapoint.Value.Trim().ToLower() == Resources.DoserPurgingLowerCase);

                case VariableArgumentTestId.DigitalInternalDpf:
                    return (statusDatapoint.Value == Resources.Purging || statusDatapoint.Value == BaseResources.NotActive);

                case VariableArgumentTestId.ForcedDeFouling:
                    return (statusDatapoint.Value == "Inactive" || statusDatapoint.Value == "Test Successful" ||
                            statusDatapoint.Value == "Test Failed");

                case VariableArgumentTestId.DocClean:
                    return (statusDatapoint.Value == "Test Completed" || statusDatapoint.Value == BaseResources.NotActive);
                
                case VariableArgumentTestId.MPGaugeTest:
                    // Any status other than On counts as inactive for MPGaugeTest, so Closed,
                    // empty or unknown values all re-enable start.
                    return (statusDatapoint?.Value.ToUpper() != Resources.OnUpperCase)
                    || (statusDatapoint?.Value.ToUpper() == BaseResources.ClosedUpperCase);

                case VariableArgumentTestId.AFTFillTest:
                    return !(testStarted);

                case VariableArgumentTestId.MalfunctionIndicatorLampGreenLampFlash:
                    return (statusDatapoint.Value.Trim().ToLower() == BaseResources.InactiveLowerCase ||
                        statusDatapoint.Value.Trim().ToLower() == BaseResources.PassLowerCase || statusDatapoint.Value.Trim().ToLower() == Resources.RoutineAborted);
                case VariableArgumentTestId.CurrentCheck:
                    // Contains is used rather than equality, so a status that has extra text
                    // around the keyword still matches.
                    return (statusDatapoint.Value.Trim().ToLower().Contains(BaseResources.FailedLowerCase) ||
                        statusDatapoint.Value.Trim().ToLower().Contains(BaseResources.InactiveLowerCase));
                case VariableArgumentTestId.NoxValidityCheckTest:
                    return (statusDatapoint.Value.Trim().ToLower().Contains(BaseResources.PassLowerCase) ||
                        statusDatapoint.Value.Trim().ToLower().Contains(BaseResources.InactiveLowerCase) ||
                        statusDatapoint.Value.Trim().ToLower().Contains(Resources.OutOfRangeLowerCase) ||
                        statusDatapoint.Value.Trim().ToLower().Contains(Resources.FailureLowerCase) ||
                        statusDatapoint.Value.Trim().ToLower().Contains(Resources.NoCommunicationLowerCase));
                default: // All other tests
                    {
                        // Having no status datapoint never counts as inactive here, which leaves
                        // the decision to the status-less paths.
                        if (statusDatapoint == null)
                        {
                            return false;
                        }

                        // Common status test Datapoint values may have a Description or Units associated with them.
                        String testStatusValue = statusDatapoint.Value.Trim().ToLower();
                        // Matches the trimmed, lower-cased status exactly. For example, " Not
                        // Active " becomes "not active" and counts as inactive, while "Inactive
                        // (2)" does not match.
                        switch (testStatusValue)
                        {
                            case "inactive":
                            case "not active":
                            case "prohibited":
                            case "install required":
                            case "doser purging":
                            case "service hyst inactive":
                            case "service hyst test passed":
                                return true;
                            default:
                                return false;
                        }
                    }
            }
        }

        /// <summary>
        /// Returns a friendlier status line, or an empty string, in which case the caller shows the
        /// generic "status: value" text. For ServiceHystTest, a status of "Service Hyst Active"
        /// becomes "Hysteresis Test Active". For MPGaugeTest it also sets ProgressText itself.
        /// </summary>
        private string GetLongTestStatus()
        {
            if (statusDatapoint == null || string.IsNullOrEmpty(statusDatapoint.Value))
            {
                return string.Empty;
            }

            switch (testId)
            {
                case VariableArgumentTestId.ServiceHystTest:
                    return statusDatapoint.Value.Replace("Service Hyst", "Hysteresis Test");

                case VariableArgumentTestId.IntrusiveAftDosingSystemTest:
                    // Only the listed values get a special line. Any other
                    // IntrusiveAftDosingSystemTest status falls back to the generic text.
                    switch (statusDatapoint.Value)
                    {
                        case "AFT Dosing System Test":
                            return BaseResources.AftDosingSystemTestActive;
                        case "AFT Injector Leak Test":
                            return BaseResources.AftInjectorLeakTestActive;
                        case "AFT Shutoff Valve Test":
                            return BaseResources.AftShutoffValveTestActive;
                        case "Delay":
                            return BaseResources.DelayTimeInProgress;
                        case "Timer Expired":
                            return BaseResources.TestTimedOut;
                    }
                    return string.Empty;

                case VariableArgumentTestId.FlowAssistFilterCleaningTest:
                case VariableArgumentTestId.AirPressureReleaseValveTest:
                case VariableArgumentTestId.DefLeakTest:
                    if (statusDatapoint.Value.Equals(Resources.Active))
                    {
                        return BaseResources.TestStatusDoserPriming;
                    }
                    return string.Empty;

                case VariableArgumentTestId.CoolingSystemPerformanceRoutine:
                    if (statusDatapoint.Value.Equals(Resources.InitializingState))
                    {
                        return BaseResources.TestStatusFuelSystemPriming;
                    }
                    return string.Empty;
                case VariableArgumentTestId.MPGaugeTest:
                    if (statusDatapoint?.Value.ToUpper() == Resources.OnUpperCase)
                    {
                        // The open message includes the first argument's outgoing value, so this
                        // test expects at least one argument.
                        this.ProgressText = string.Format(Resources.DefCoolantOpen, this.Arguments[0].ValueOut);
                    }
                    else
                    {
                        this.ProgressText = Resources.DefCoolantClose + "\r\n" + BaseResources.PressStartToBegin;
                    }


                    // Runs on every status update and every countdown tick while the test is
                    // started, and each call adds the current progress line to the result log.
                    if (this.testStarted && this.testResult != null)
                    {
                        this.testResultDescription += base.ProgressText + System.Environment.NewLine;
                    }

                    return this.ProgressText;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// True when every argument reports a valid entry. With no arguments All returns true, so a
        /// routine without arguments can always start.
        /// </summary>
        private bool ArgumentsPopulated()
        {
            return Arguments.All(arg => arg.UserEntryValid);
        }

        /// <summary>
        /// Maps the current status onto the enabled and visible state of the controls. It is called
        /// by datapoint events, by the wait threads when they finish, and once after TestInit. With
        /// a status datapoint it uses the three-way active, inactive or transitional split; without
        /// one it uses the test-specific paths below.
        /// </summary>
        private void UpdateView()
        {
            if (statusDatapoint != null)
            {
                if (waitThreadActive)
                {
                    return;
                }

                // Refreshes the text attribute first, so the active and inactive checks compare
                // against current text.
                statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
                if (IsActive())
                {
                    testStarted = true;
                    // The routine can report active before the delayed-start timer fires.
                    // Disposing the timer here keeps it from sending a second TestStart.
                    if(timerDelayStartTest != null)
                    {
                        timerDelayStartTest.Dispose();
                        timerDelayStartTest = null;
                    }
                    QuitTestEnabled = IsQuitTestEnabled();
                    StartTestEnabled = true;
                    StopTestVisible = true;
                    // Only VehicleVIN keeps its arguments editable while running; every other test
                    // locks them.
                    ArgumentsEditable = (testId == VariableArgumentTestId.VehicleVIN);
                    testResultDescription += BaseResources.TestStarted + Environment.NewLine;
                }

                else if (this.IsInactive())
                {
                    this.testStarted = false;
                    this.testInitiated = false;
                    this.testStopped = false;
                    this.StartTestEnabled = this.ArgumentsPopulated();
                    this.StartTestVisible = true;
                    this.ArgumentsEditable = !(this.testId == VariableArgumentTestId.VehicleVIN);
                    this.QuitTestEnabled = true;

                    if (this.autoShutdownThreadActive)
                    {
                        this.autoShutdownThreadStopSignal.Set();
                        this.autoShutdownThread.Join();
                    }
                }
                else // Not Inactive and not Active
                {
                    StartTestVisible = true;
                    this.QuitTestEnabled = true;

                    // In the transitional state only DeviceOutsideReset keeps start and its
                    // arguments available. Every other test waits with both disabled.
                    if (testId == VariableArgumentTestId.DeviceOutsideReset)
                    {
                        StartTestEnabled = true;
                        ArgumentsEditable = true;
                    }
                    else
                    {
                        StartTestEnabled = false;
                        ArgumentsEditable = false;
                    }
                }

                // Status text is set after the control states, and the countdown and special
                // overrides run last, so ViewControlsSpecialSettings has the final say over the
                // controls.
                string testStatus = GetLongTestStatus();
                if (string.IsNullOrEmpty(testStatus))
                {
                    ProgressText = BaseResources.TestStatus + ": " + statusDatapoint.Value;
                }
                else
                {
                    ProgressText = testStatus;
                }

                // Get the thread going for tests that need to perform actions based on the status Datapoint.
                StartAutoShutdownThread();

                // Call function containing special adjustments for controls to be enabled or visible for specific tests
                ViewControlsSpecialSettings();
            }
            else
            {

                // QuickAftDosingSystemTest without a status enables start according to the current
                // selection. The default prompt is shown only when start is allowed.
                if (this.testId == VariableArgumentTestId.QuickAftDosingSystemTest)
                {
                    this.StartTestEnabled = SetStartTestButtonEnabledOnSelection();

                    if (StartTestEnabled)
                    {
                        ProgressText = BaseResources.StartTestDefaultStatus;
                    }
                    else
                    {
                        ProgressText = string.Empty;
                    }
                    
                    QuitTestEnabled = true;

                    return;
                }
                // For test without status
                if(testId == VariableArgumentTestId.StarterLockout)
                {
                    if (IsActive())
                    {
                        this.testResultDescription += BaseResources.TestStarted + Environment.NewLine;
                    }
                    else if (IsInactive())
                    {
                        this.testInitiated = false;
                        this.testStopped = false;
                    }

                    UpdateViewForNonStatusTest();
                }
                else
                {
                    // Any other status-less test only needs valid arguments before it can start
                    // again.
                    this.StartTestEnabled = this.ArgumentsPopulated();
                    this.QuitTestEnabled = true;
                }
            }
        }

        /// <summary>
        /// The same active and inactive handling as UpdateView, driven by intakeAirTestIsActive,
        /// which TestUpdate replies toggle and TestFailed replies clear.
        /// </summary>
        private void UpdateIntakeAirOverrideView()
        {
            if (intakeAirTestIsActive)
            {
                testStarted = true;
                QuitTestEnabled = IsQuitTestEnabled();
                StartTestEnabled = true;
                StopTestVisible = true;
                ArgumentsEditable = false;
            }
            else
            {
                testStarted = false;
                testInitiated = false;
                testStopped = false;
                StartTestEnabled = ArgumentsPopulated();
                StartTestVisible = true;
                ArgumentsEditable = true;
                QuitTestEnabled = true;

                if (autoShutdownThreadActive)
                {
                    autoShutdownThreadStopSignal.Set();
                    autoShutdownThread.Join();
                }
            }
        }

        /// <summary>
        /// Control update for tests that have no status datapoint. It uses the same three-way split
        /// as UpdateView, but without the wait-thread guard or status text.
        /// </summary>
        private void UpdateViewForNonStatusTest()
        {
            if (IsActive())
            {
                testStarted = true;
                QuitTestEnabled = IsQuitTestEnabled();
                StartTestEnabled = true;
                StopTestVisible = true;
                ArgumentsEditable = false;
            }
            else if (IsInactive())
            {
                testStarted = false;
                StartTestEnabled = ArgumentsPopulated();
                StartTestVisible = true;
                ArgumentsEditable = true;
                QuitTestEnabled = true;

                if (autoShutdownThreadActive)
                {
                    autoShutdownThreadStopSignal.Set();
                    autoShutdownThread.Join();
                }
            }
            else // Not Inactive and not Active
            {
                StartTestEnabled = false;
                StartTestVisible = true;
                ArgumentsEditable = false;
                QuitTestEnabled = true;
            }

            // Get the thread going for tests that need to perform actions based on the status Datapoint.
            StartAutoShutdownThread();
        }

        /// <summary>
        /// Quit stays disabled while these tests run. The range check relies on the numeric order
        /// of VariableArgumentTestId, so any member placed between AftFillComplete and
        /// DeviceOutsideReset is covered too.
        /// </summary>
        private bool IsQuitTestEnabled()
        {
            var quitEnabled = !(this.testId == VariableArgumentTestId.StarterLockout ||
                this.testId == VariableArgumentTestId.ServiceHystTest ||
                (this.testId >= VariableArgumentTestId.AftFillComplete
                    && this.testId <= VariableArgumentTestId.DeviceOutsideReset) ||
                this.testId == VariableArgumentTestId.HystBasedSystemTestPerformed ||
                this.testId == VariableArgumentTestId.VehicleVIN);

            return quitEnabled;
        }

        private void StopIntakeAirHeaterTest(string[] args)
        {
            if (args != null)
            {
                // Builds "TestEnd§args§". {0:d} writes the enum's number, so a saved argument of
                // "1" is sent as the TestEnd number followed by "§1§".
                this.Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}§",
                                                                 TestCommand.StopTest,
                                                                 string.Join("§", args)));
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 200 ms during a delayed start. Each tick shows the
        /// whole seconds left, and the last tick sends TestStart. For a 60 s delay after 12.3 s,
        /// (60 − 12.3) s in ticks divided by TicksPerSecond truncates to 47.
        /// </summary>
        private void Timer_Callback(object obj)
        {
            delayStartCanBeStopped = true;
            delayedStartCurrentTime = DateTime.Now;
            TimeSpan elapsedTime = delayedStartCurrentTime.Subtract(delayedStartBeginTime);
            ProgressText = string.Format(Resources.TestStartsInSome, (delayedStartTimeSpan.Ticks - elapsedTime.Ticks)/TimeSpan.TicksPerSecond);
            
            if (elapsedTime >= delayedStartTimeSpan)
            {
                // Cleared before the start is sent, so a stop from now on takes the TestEnd path
                // and does not cancel silently.
                delayStartCanBeStopped = false;
                if (Arguments.Any())
                {
                    // Combine datapoint(s) to send to module.
                    string testArgs = string.Join("§", Arguments.Select(arg => arg.ValueOut));

                    // The delayed path ends the message with a trailing separator, unlike the
                    // immediate path in OnStart.
                    Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}§",
                                                                TestCommand.TestStart,
                                                                testArgs));
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}§",
                                                                TestCommand.TestStart));
                }

                // Only routines that have a status can be confirmed by polling. Status-less ones
                // wait for a TestUpdate reply.
                if (statusDatapoint != null)
                {
                    System.Threading.Thread waitThread = new System.Threading.Thread(Thread_WaitForTestActive);
                    waitThread.Start();
                }

                // Disposing the timer ends the ticks, so TestStart is sent once.
                if (timerDelayStartTest != null)
                {
                    timerDelayStartTest.Dispose();
                    timerDelayStartTest = null;
                }
            }
        }

        /// <summary>
        /// Decides whether the module has accepted the start. For some tests it accepts more than
        /// IsActive does, because priming or initializing states already show the routine has
        /// begun.
        /// </summary>
        private bool IsTestInitiated()
        {
            switch (testId)
            {
                case VariableArgumentTestId.DigitalInternalDpf:
                case VariableArgumentTestId.DefLeakTest:
                case VariableArgumentTestId.FlowAssistFilterCleaningTest:
                    // Priming and primed states count as started, as well as the active state
                    // itself.
                    return ((statusDatapoint.Value == Resources.Active) || (statusDatapoint.Value == Resources.DoserPrimed) || (statusDatapoint.Value == Resources.Primed) || (statusDatapoint.Value == Resources.Priming));

                case VariableArgumentTestId.CoolingSystemPerformanceRoutine:
                    return ((statusDatapoint.Value == Resources.Active) || (statusDatapoint?.Value == Resources.InitializingState));

                case VariableArgumentTestId.AftFillComplete:
                    return (
                        statusDatapoint.Value == "Active" || statusDatapoint.Value == "Failed" ||
                        statusDatapoint.Value == "Install Complete" || statusDatapoint.Value == "Calibration Complete");

                case VariableArgumentTestId.AirPressureReleaseValveTest:
                    return ((statusDatapoint.Value == Resources.Active) || (statusDatapoint.Value == Resources.DosingState));

                case VariableArgumentTestId.SecurityStartReset:
                    //reset depends on ignition off, and the transition from active to inactive is all that is really of interest.
                    //this makes the transition from before active to active possible also, if the transition comes fast enough.
                    return testStarted && (statusDatapoint.Value == BaseResources.Inactive);

                default:
                    // Every other test has been initiated once it reports active.
                    return IsActive();
            }
        }

        /// <summary>
        /// Works out how long the routine has run. It reads the module's elapsed-time datapoint
        /// when that is present and valid, and otherwise measures wall-clock time since startTime.
        /// Through elapsedContainsSeconds it tells the caller whether seconds are known.
        /// </summary>
        private TimeSpan ParseElapsedTime(IXvdsDatapoint timeElapsedDatapoint, DateTime startTime, ref bool elapsedContainsSeconds)
        {
            TimeSpan elapsedTime;
            if (timeElapsedDatapoint != null && timeElapsedDatapoint.IsValidValue)
            {
                if (timeElapsedDatapoint.Value.EndsWith("HH:MM")) // For "Call to Dealer" models no seconds are received.
                {
                    //
                    // NOTE: parsing of fields only works if Value == "hh:mm HH:MM"
                    //
                    string[] parts = new[] { timeElapsedDatapoint.Value.Substring(0, 2), timeElapsedDatapoint.Value.Substring(3, 2) };
                    elapsedTime = new TimeSpan(int.Parse(parts[0]), int.Parse(parts[1]), 0); // hours, minutes
                    elapsedContainsSeconds = false;
                }
                else
                {
                    // The value may have format HH:MM:SS or MM:SS
                    // It could possibly be SS as well
                    string[] parts = timeElapsedDatapoint.Value.Split(':');
                    // "01:02:03" gives 1 h 2 min 3 s, "05:30" gives 5 min 30 s, and "45" gives 45
                    // s.
                    if (parts.Length == 3)
                    {
                        elapsedTime = new TimeSpan(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2])); // hours, minutes, seconds
                    }
                    else if (parts.Length == 2)
                    {
                        elapsedTime = new TimeSpan(0, int.Parse(parts[0]), int.Parse(parts[1])); // minutes, seconds
                    }
                    else
                    {
                        elapsedTime = new TimeSpan(0, 0, int.Parse(parts[0])); // seconds
                    }
                }
            }
            else
            {
                // If no Time Elapsed datapoint, use local time for timeout check
                elapsedTime = DateTime.Now.Subtract(startTime);
            }

            return elapsedTime;
        }

        /// <summary>
        /// Returns the countdown length in seconds, and 0 means no countdown. FanOverride,
        /// MPGaugeTest and AFTFillTest take it from an argument and return at once. StarterLockout
        /// and other tests read an "h:m:s" datapoint and subtract one second. Any remaining case
        /// uses MapTestIdThread.
        /// </summary>
        private int GetAutoShutdownThreadRunTime()
        {
            int runtime = 0;

            if (this.testId == VariableArgumentTestId.FanOverride)
            {
                int test;
                // The argument is found by its description containing the request-time word. If
                // its value does not parse, the result is 0 and no countdown starts.
                int.TryParse(this.Arguments.FirstOrDefault(
                        arg => arg.Description.ToLower().Contains(Resources.RequestTimeLowerCase)).Value,
                    out test);

                return test;
            }
            else if (this.testId == VariableArgumentTestId.MPGaugeTest || this.testId == VariableArgumentTestId.AFTFillTest)
            {
                int test;
                int.TryParse(Arguments[0].Value, out test);
                return test;
            }
            else if (testId == VariableArgumentTestId.StarterLockout)
            {
                DatapointModel argumentDatapoint = GetAssociatedCategoryDatapoints(associatedCategoryId).FirstOrDefault(dp => dp.Description.Trim().ToLower().EndsWith(Resources.MaxTimeLowerCase));
                if (argumentDatapoint != null)
                {
                    string maxTime = argumentDatapoint.Datapoint.Value;
                    if (maxTime.Contains(":"))
                    {
                        string[] parts = maxTime.Split(':');
                        int hours;
                        int.TryParse(parts[0], out hours);
                        int minutes;
                        int.TryParse(parts[1], out minutes);
                        int seconds;
                        int.TryParse(parts[2], out seconds);

                        // For example, a max time of "00:20:00" gives 0·3600 + 20·60 + 0 − 1 =
                        // 1199 seconds. A value without a colon falls through to the table lookup.
                        return (((hours * 3600) + (minutes * 60) + seconds)-1);
                    }
                }
            }
            else
            {
                foreach (var testTimeDatapoint in DatapointsSubscribed)
                {
                    // The first subscribed datapoint whose description ends with the test-time or
                    // test-length word supplies the run time.
                    if (testTimeDatapoint.LongDescription.Trim().ToLower().EndsWith(Resources.TestTimeLowerCase) || testTimeDatapoint.LongDescription.Trim().ToLower().EndsWith(Resources.TestLengthLowerCase))
                    {
                        // Value is refreshed before it is read, so the run time reflects the
                        // module's current setting.
                        testTimeDatapoint.UpdateAttributes(DatapointAttributes.Value);
                        string runTime = testTimeDatapoint.Value;

                        if (runTime.Contains(":"))
                        {
                            string[] parts = runTime.Split(':');
                            int hours;
                            int.TryParse(parts[0], out hours);
                            int minutes;
                            int.TryParse(parts[1], out minutes);
                            int seconds;
                            int.TryParse(parts[2], out seconds);

                            return (((hours * 3600) + (minutes * 60) + seconds)-1);
                        }
                    }
                }
            }

            // Fallback run times for tests that got no value above.
            for (int i = 0; i < MapTestIdThread.Length; i++)
            {
                if (MapTestIdThread[i].ID == testId)
                {
                    return MapTestIdThread[i].ThreadRunningTime;
                }
            }

            return runtime; // Will be 0 if not set above.
        }

        /// <summary>
        /// Handles TestInit. After the command id, the fields are an unread field, the status
        /// datapoint id, the category id, the test id, the argument count and then each argument's
        /// definition. index is advanced by ref, so ParseMessage carries on after the last field
        /// used here.
        /// </summary>
        private void HandleStartTestCommand(string[] fields, ref int index)
        {
            index++;
            // This Routine has a status Datapoint associated with it
            uint datapointId = uint.Parse(fields[index++]);
            // Datapoint and testDp are both created from the status datapoint id. Datapoint
            // supplies the test result's title.
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();
            associatedCategoryId = int.Parse(fields[index++]);
            testId = (VariableArgumentTestId)int.Parse(fields[index++]);
            testDp = Module.CreateDatapoint(datapointId);

            // Subscribed before UpdateView runs, so status changes that arrive from now on update
            // the view.
            Module.DatapointReceived += Module_DatapointReceived;

            PopulateAssociatedParameters(associatedCategoryId);

            if (testId == VariableArgumentTestId.QuickAftDosingSystemTest)
            {
                intakeAirOverrideTimeRemainingDatapoint = Module.GetDatapoint(1902);
            }

            // The status datapoint is the category member whose description ends with the status
            // word. It is taken out of ParameterList for every test except MPGaugeTest, which
            // keeps it listed.
            DatapointModel testStatusDatapoint = GetAssociatedCategoryDatapoints(associatedCategoryId).FirstOrDefault(dp => dp.Description.Trim().ToLower().EndsWith(BaseResources.StatusLowerCase));
            if (testStatusDatapoint != null)
            {
                if (testId != VariableArgumentTestId.MPGaugeTest)
                {
                    // Only remove if NOT MP Gauge Test
                    ParameterList.Datapoints.Remove(testStatusDatapoint);
                }

                statusDatapoint = testStatusDatapoint.Datapoint;
            }
            // Grab the arguments when the Module is communicating about 
            ushort numberOfArguments = ushort.Parse(fields[index++]);

            // Local arguments such as the delay time are added before the module's arguments. That
            // puts them first in the list and first in the joined TestStart arguments.
            this.CreateArgumentsPerTestId();

            for (ushort i = 0; i < numberOfArguments; i++)
            {
                TestArgumentModel testArgument = CreateTestArgument(fields, ref index);

                if (testArgument != null)
                {
                    // Enumerated arguments start on their first option, except for
                    // IntrusiveAftDosingSystemTest, whose arguments start without a value.
                    if (this.testId != VariableArgumentTestId.IntrusiveAftDosingSystemTest && testArgument.Enumerations.Count > 0)
                    {
                        testArgument.Value = testArgument.Enumerations[0];
                    }

                    Arguments.Add(testArgument);
                    // Every value change re-evaluates whether start is allowed.
                    testArgument.PropertyChanged += Arg_PropertyChanged;
                }
            }

            // Relabels the first argument for some tests, so it must run after the arguments
            // exist.
            ModifyArgumentsPerTestID();
            UpdateView();
            RaisePropertyChanged(() => HasArgument);

            CommonServiceLocator.ServiceLocator.Current.GetInstance<Common.Services.IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);

            // The recording service is pointed at this routine's subscribed datapoints, and the
            // previous list is kept for Cleanup. A later start message keeps the list saved by the
            // first.
            if (originalRecordingDatapoints == null)
            {
                originalRecordingDatapoints = recordingService.Datapoints;
            }
            recordingService.Datapoints = DatapointsSubscribed;

            // Recordings are included only for these two module ids. For the first, the test must
            // be SecurityStartResetNormalMode and datapoints must be available to record.
            if (Module.ModuleId == 1350)
            {
                if (testId == VariableArgumentTestId.SecurityStartResetNormalMode)
                {
                    if (recordingService.Datapoints?.Count > 0)
                    {
                        includeRecordingInTestResult = true;
                    }
                }
            }
            if (Module.ModuleId == 1048)
            {
                includeRecordingInTestResult = true;
            }
        }

        /// <summary>
        /// Only a change to Value affects whether all arguments are valid, so other property
        /// changes are ignored.
        /// </summary>
        private void Arg_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                StartTestEnabled = ArgumentsPopulated();
            }
        }
        
        /// <summary>
        /// Handles a TestUpdate reply. Only tests without a status datapoint use it, because
        /// routines with a status are followed through their datapoint instead. Toggled tests treat
        /// the first reply as started and the second as finished; other tests complete on one
        /// reply.
        /// </summary>
        private void HandleUpdateSuccessCommand()
        {
            if (statusDatapoint == null)
            {
                // Certain special tests are not routine messages but single, immediate responses from the module
                switch (testId)
                {
                    case VariableArgumentTestId.FanOverride:
                        fanOverrideTestActive = !fanOverrideTestActive;
                        // For example, the first reply moves the flag from false to true and shows
                        // "in progress", and the next reply moves it back and shows "completed".
                        // Only the completed line is logged.
                        string resultMsg = fanOverrideTestActive ? BaseResources.TestInProgress : BaseResources.TestCompleted;

                        ProgressText = testDp.LongDescription + " " + resultMsg;
                        UpdateViewForNonStatusTest();

                        if (!fanOverrideTestActive)
                        {
                            testResultDescription += ProgressText + System.Environment.NewLine;
                        }
                        break;

                    case VariableArgumentTestId.StarterLockout:
                        starterLockoutTestActive = !starterLockoutTestActive;

                        string result;
                        if (Arguments.Any())
                        {
                            int openCloseValue;
                            // The first argument chooses the open or closed text while running. A
                            // value that does not parse counts as 0, which gives the closed text.
                            int.TryParse(this.Arguments[0].ValueOut, out openCloseValue);
                            result = starterLockoutTestActive
                                         ? (openCloseValue == 0 ? Resources.StarterLockoutClosed : Resources.StarterLockoutOpen)
                                         : BaseResources.TestCompleted;
                        }
                        else
                        {
                            result = starterLockoutTestActive ? BaseResources.TestInProgress : BaseResources.TestCompleted;
                        }

                        ProgressText = testDp.LongDescription + " " + result;
                        UpdateViewForNonStatusTest();

                        if (!starterLockoutTestActive)
                        {
                            testResultDescription += ProgressText + System.Environment.NewLine;
                        }
                        break;

                    case VariableArgumentTestId.QuickAftDosingSystemTest:
                        intakeAirTestIsActive = !intakeAirTestIsActive;
                        string intakeAirResultMsg = intakeAirTestIsActive ? BaseResources.TestInProgress : BaseResources.TestCompleted;
                        ProgressText = testDp.LongDescription + " " + intakeAirResultMsg;
                        UpdateIntakeAirOverrideView();
                        if (!intakeAirTestIsActive)
                        {
                            testResultDescription += ProgressText + System.Environment.NewLine;
                        }
                        break;
                    case VariableArgumentTestId.AFTFillTest:
                        // AFTFillTest toggles testStarted itself. A reply during a run ends it and
                        // stops the countdown, and a reply while idle starts it and starts the
                        // countdown.
                        if (testStarted)
                        {
                            testStarted = false;
                            StartTestVisible = true;
                            StartTestEnabled = true;
                            StopTestVisible = false;
                            ArgumentsEditable = true;
                            if (autoShutdownThreadActive)
                            {
                                autoShutdownThreadStopSignal.Set();
                                autoShutdownThread.Join();
                            }
                        }
                        else
                        {
                            testStarted = true;
                            QuitTestEnabled = true;
                            StartTestEnabled = true;
                            StopTestVisible = true;
                            ArgumentsEditable = false;
                            StartAutoShutdownThread();
                        }

                        // If the user stopped the run, the end is reported as aborted and logged;
                        // a natural end shows completed and is not logged.
                        ProgressText = testStarted ? BaseResources.TestInProgress :
                        testStopped ? BaseResources.TestAborted : BaseResources.TestCompleted;
                        if (testStopped)
                        {
                            testResultDescription += ProgressText + System.Environment.NewLine;
                        }
                        break;
                    default:
                        // One-shot tests are complete on their first reply, and start and quit
                        // become available again.
                        ProgressText = BaseResources.TestCompleted;
                        testResultDescription += ProgressText + System.Environment.NewLine;
                        StartTestEnabled = QuitTestEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles TestFailed. Status-less tests clear their run state and show a failure. The
        /// module's own text in fields[1] is used when present; this index is read from the start
        /// of the array, not from ParseMessage's position.
        /// </summary>
        private void HandleUpdateFailureCommand(string[] fields)
        {
            if (statusDatapoint == null)
            {
                if (testId == VariableArgumentTestId.FanOverride)
                {
                    fanOverrideTestActive = false;
                    UpdateViewForNonStatusTest();
                    ProgressText = BaseResources.FanOverrideTestFailed;
                }
                else if (testId == VariableArgumentTestId.StarterLockout)
                {
                    starterLockoutTestActive = false;
                    UpdateViewForNonStatusTest();
                    ProgressText = testDp.LongDescription + " " + BaseResources.TestFailed;
                }
                else if (testId == VariableArgumentTestId.QuickAftDosingSystemTest)
                {
                    // The intake-air flag is cleared, so any failure marks the test inactive.
                    intakeAirTestIsActive = false;
                    ProgressText = testDp.LongDescription + " " + BaseResources.TestFailed;
                    UpdateIntakeAirOverrideView();
                }
                else if (fields.Length >= 2)
                {
                    ProgressText = fields[1];
                }
                else
                {
                    ProgressText = testDp.LongDescription + " " + BaseResources.TestFailed;
                }

                StartTestEnabled = QuitTestEnabled = true;
            }
            else if (testId == VariableArgumentTestId.SecurityStartReset)
            {
                // A routine that has a status shows a failure only for SecurityStartReset, and
                // only when its status already reads inactive.
                if (statusDatapoint.Value.ToLower().Equals(BaseResources.InactiveLowerCase))
                {
                    ProgressText = testDp.LongDescription + " " + BaseResources.TestFailed;
                }
            }

            // Only text that contains the failed word, in any case, is logged. A module message in
            // fields[1] without that word updates the screen but not the result.
            if (ProgressText.ToLower().Contains(BaseResources.TestFailed.ToLower()))
            {
                testResultDescription += ProgressText + System.Environment.NewLine;
            }
        }

        /// <summary>
        /// Relabels the first argument for two tests, so those tests expect at least one argument.
        /// </summary>
        private void ModifyArgumentsPerTestID()
        {
            switch (testId)
            {
                case VariableArgumentTestId.AftFillComplete:
                    this.Arguments[0].Description = Resources.Procedure;
                    break;
                case VariableArgumentTestId.SecurityStartReset:
                    this.Arguments[0].Description = Resources.ResetOptions;
                    break;

            }
        }

        /// <summary>
        /// Adds a delay argument of 0 to 120 seconds, defaulting to 60, for tests that support a
        /// delayed start. OnStart looks for an argument whose lower-cased description equals
        /// DelayTimeLowerCase to decide whether to start after a countdown.
        /// </summary>
        private void CreateArgumentsPerTestId()
        {

            switch (this.testId)
            {
                case VariableArgumentTestId.ActiveRegenDeviceTest:
                case VariableArgumentTestId.MpTmTestIdleRpmButton:
                case VariableArgumentTestId.MpTmTestCustAccelButton:
                    {
                        this.Arguments.Add(new TestArgumentModel()
                        {
                            Description = Resources.DelayTime,
                            IsNumeric = true,
                            Maximum = "120",
                            Minimum = "0",
                            Units = "sec",
                            Value = "60"
                        });

                    }
                    break;
            }
        }

        /// <summary>
        /// A countdown starts only while the routine is active, has a positive run time and has no
        /// countdown already running. autoShutdownThreadActive is set here before the new thread
        /// starts.
        /// </summary>
        private void StartAutoShutdownThread()
        {
            if (!IsActive())
            {
                return;
            }

            autoshutdownThreadRunTime = GetAutoShutdownThreadRunTime();
            lock (autoShutdownThreadStopSignal)
            {
                if (autoshutdownThreadRunTime > 0 && !autoShutdownThreadActive)
                {
                    autoShutdownThreadActive = true;
                    autoShutdownThreadStopSignal.Reset();
                    autoShutdownThread = new System.Threading.Thread(Thread_AutoShutdown);
                    autoShutdownThread.Start();
                }
            }
        }

        /// <summary>
        /// Test-specific overrides applied after UpdateView's general rules. They match raw status
        /// strings, so a status outside these literals leaves the general settings in place.
        /// </summary>
        private void ViewControlsSpecialSettings()
        {
            switch (testId)
            {
                case VariableArgumentTestId.DigitalInternalDpf:
                case VariableArgumentTestId.DefLeakTest:
                case VariableArgumentTestId.FlowAssistFilterCleaningTest:
                    switch (statusDatapoint.Value)
                    {
                        case "Doser Primed":
                        case "Primed":
                            StopTestVisible = true;
                            StartTestEnabled = true;
                            // Once the doser is primed, stop and start stay available but quit is
                            // locked until the run ends.
                            QuitTestEnabled = false;
                            break;
                        case "Active":
                        case "Priming":
                        case "Doser Purging":
                        case "Purging":
                            StartTestEnabled = QuitTestEnabled = false;
                            break;
                    }
                    break;

                case VariableArgumentTestId.AirPressureReleaseValveTest:
                    switch (statusDatapoint.Value)
                    {
                        case "Active":
                        case "Doser Purging":
                            QuitTestEnabled = StartTestEnabled = false;
                            break;
                        case "Dosing State":
                            QuitTestEnabled = false;
                            break;
                    }
                    break;
                case VariableArgumentTestId.CoolingSystemPerformanceRoutine:
                    // Quit stays locked while this routine is active or initializing.
                    QuitTestEnabled = !(statusDatapoint.Value == Resources.Active ||
                        (statusDatapoint?.Value == Resources.InitializingState));
                    break;
                case VariableArgumentTestId.ActiveRegenDeviceTest:
                case VariableArgumentTestId.MpTmTestIdleRpmButton:
                case VariableArgumentTestId.MpTmTestCustAccelButton:
                case VariableArgumentTestId.DocClean:
                    if (this.IsActive())
                    {
                        QuitTestEnabled = false;
                    }
                    break;
            }
        }

        // Check the Description or Tail of the Description for the Param. If found return True else False
        private bool SkipTestArgument(string desc)
        {
            // Only FanOverride skips an argument, by its exact trimmed description. When an
            // argument is skipped, only its id field has been read.
            if (testId == VariableArgumentTestId.FanOverride)
            {
                if (desc.Trim().ToLower().Equals("fan clutch tool request level"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads one argument definition starting at index: the datapoint id, the type, then fields
        /// that depend on the type. For example, the fields 17, 1, 0, 100, rpm make a numeric
        /// argument with minimum 0, maximum 100 and units rpm. An unknown type throws
        /// ArgumentException, which ends the parse.
        /// </summary>
        private TestArgumentModel CreateTestArgument(string[] fields, ref int index)
        {
            ushort id = ushort.Parse(fields[index++]);
            IXvdsDatapoint datapoint = Module.CreateDatapoint(id); // CreateDatapoint updates descriptions
            datapoint.UpdateDescriptions();
            string desc = datapoint.LongDescription;

            if (SkipTestArgument(desc))
            {
                return null;
            }

            ushort type = ushort.Parse(fields[index++]);

            // Test argument type
            switch (type)
            {
                case 1: // Numeric
                    // Test argument min, max, units

                    return new TestArgumentModel()
                    {
                        Description = desc,
                        IsNumeric = true,
                        Minimum = fields[index++],
                        Maximum = fields[index++],
                        Units = fields[index++],
                        Value = SetNumericTestArgDefaultValue()
                    };

                case 2: // Enumeration
                    // The count field is followed by that many option labels, and the labels are
                    // consumed in order.
                    int enumerationCount = int.Parse(fields[index++]);
                    var test = new TestArgumentModel()
                    {
                        Description = desc,
                        IsEnumerated = true
                    };

                    for (int i = 0; i < enumerationCount; i++)
                    {
                        test.Enumerations.Add(fields[index++]);
                    }

                    return test;

                case 3: // String
                    // Get the string length
                    return new TestArgumentModel()
                    {
                        Description = desc,
                        IsString = true,
                        Length = int.Parse(fields[index++])
                    };

                default:
                    throw new ArgumentException();
            }
        }

        private string SetNumericTestArgDefaultValue()
        {
            switch (testId)
            {
                case VariableArgumentTestId.ParkRegen:
                    return "1200";
                case VariableArgumentTestId.FanOverride:
                    return "60";
                case VariableArgumentTestId.IntrusiveAftDosingSystemTest:
                case VariableArgumentTestId.DocClean:
                    return "60";
                case VariableArgumentTestId.MPGaugeTest:
                    return "30";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Decides whether start is allowed for QuickAftDosingSystemTest from the current
        /// selection. With more than one argument it always allows start. Otherwise the last
        /// character of the first argument's description is the key. If a subscribed datapoint
        /// whose description contains that key already shows the selected value, start is disabled.
        /// </summary>
        private bool SetStartTestButtonEnabledOnSelection()
        {
            if (this.Arguments.Count > 1)
            {
                return true;
            }

            string pairedStatusDesc = Arguments[0].Description.Substring(Arguments[0].Description.Length - 1);
            string argValue = string.Empty;

            foreach (var a in Arguments)
            {
                if (a.Enumerations.Any())
                {
                    argValue = a.Value;
                    break;
                }
            }

            foreach (var dp in DatapointsSubscribed)
            {

                // Both checks ignore case. For example, a key "2" and a selected "On" disable
                // start if some datapoint whose description contains "2" reads "On ...".
                if (dp.LongDescription.ToUpper().Contains(pairedStatusDesc.ToUpper())
                    && dp.ValueWithUnit.Trim().ToUpper().Contains(argValue.Trim().ToUpper()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Called from outside when a selection changes. For VehicleVIN, choosing a value starts
        /// the routine at once.
        /// </summary>
        public void SendCommandAfterSelectionChanged()
        {
            if (this.testId == VariableArgumentTestId.VehicleVIN)
            {
                this.OnStart();
            }
        }

        /// <summary>
        /// Starts the routine. A positive delay argument starts a 200 ms countdown; otherwise
        /// TestStart is sent at once and, if the routine has a status, a wait thread confirms it.
        /// Either way the argument values are logged to the result and a recording starts if
        /// enabled.
        /// </summary>
        protected override void OnStart()
        {
            testStopped = false;

            // A start during a pending delay restarts the countdown rather than running two
            // timers.
            if (timerDelayStartTest != null)
            {
                timerDelayStartTest.Dispose();
                timerDelayStartTest = null;
            }

            TestArgumentModel delayTimeStart = Arguments.FirstOrDefault(arg => arg.Description.ToLower() == Resources.DelayTimeLowerCase);
            String delayTimeStartValue = String.Empty;
            if (delayTimeStart != null)
            {
                delayTimeStartValue = delayTimeStart.Value;
            }

            int timeValue;
            // A missing, non-numeric, zero or negative delay means an immediate start.
            if (int.TryParse(delayTimeStartValue, out timeValue) && timeValue > 0)
            {
                StopTestVisible = true;

                delayedStartBeginTime = DateTime.Now;
                delayedStartTimeSpan = new TimeSpan(0, 0, timeValue);
                // A due time of 0 makes the first tick run at once, and later ticks follow every
                // 200 ms.
                timerDelayStartTest = new System.Threading.Timer(Timer_Callback, null, 0, 200);
            }
            else
            {
                if (testId == VariableArgumentTestId.QuickAftDosingSystemTest)
                {
                    // The selection is reduced to "0" for Off and "1" for anything else, and saved
                    // so the stop message can repeat it.
                    var argValue = Arguments[0].Value == BaseResources.Off ? "0" : "1";
                    intakeAirSavedTestArgs = new[] { argValue };
                    this.Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}",
                        TestCommand.TestStart,
                        argValue));
                }
                else if (Arguments.Any())
                {
                    // Combine datapoint(s) to send to module.
                    string testArgs = string.Join("§", Arguments.Select(arg => arg.ValueOut));

                    // The immediate path has no trailing separator. For example, argument values
                    // "60" and "1200" are sent as the TestStart number followed by "§60§1200".
                    this.Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}",
                                                                     TestCommand.TestStart,
                                                                     testArgs));
                }
                else
                {
                    this.Module.SendMessageResponse(0, string.Format("{0:d}",
                                                                     TestCommand.TestStart));
                }

                if (testId == VariableArgumentTestId.SecurityStartReset)
                {
                    // Set before any reply so that IsTestInitiated's rule for SecurityStartReset
                    // can be met once the status reads inactive.
                    this.testStarted = true;
                }


                if (statusDatapoint != null)
                {
                    System.Threading.Thread waitThread = new System.Threading.Thread(Thread_WaitForTestActive);
                    waitThread.Start();
                }


            }

            // The result is created on the first start only and takes Datapoint's description as
            // its title.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            if (testResult != null && Arguments.Any())
            {
                AddArgumentInfoToTestResults();
            }

            if (includeRecordingInTestResult)
            {
                StartRecording();
            }
        }

        /// <summary>
        /// Adds one line listing every argument. For example, a numeric delay of 60 gives "Delay
        /// Time : 60 sec. ". Enumerated and string arguments show Value, while numeric ones show
        /// ValueOut and units.
        /// </summary>
        private void AddArgumentInfoToTestResults()
        {
            foreach (TestArgumentModel arg in Arguments)
            {
                if (arg.IsEnumerated || arg.IsString)
                {
                    testResultDescription += arg.Description + " : " + arg.Value + ". ";
                }
                else if (arg.IsNumeric)
                {
                    testResultDescription += arg.Description + " : " + arg.ValueOut + " " + arg.Units + ". ";
                }
            }

            testResultDescription += Environment.NewLine;
        }

        /// <summary>
        /// Stops the routine or cancels a pending delayed start. AFTFillTest keeps testStarted so
        /// its TestUpdate handler reads the next reply as the end. The stop is logged either way,
        /// and a running recording is stopped and saved with the result.
        /// </summary>
        protected override void OnStop()
        {
            testStopped = true;

            if (testId != VariableArgumentTestId.AFTFillTest)
            {
                testStarted = false;
            }

            // The delay is still counting and nothing has been sent, so the stop is handled here
            // without messaging the module.
            if (delayStartCanBeStopped && this.timerDelayStartTest != null)
            {
                this.timerDelayStartTest.Dispose();
                this.timerDelayStartTest = null;
                ProgressText = BaseResources.StartTestDefaultStatus;
                StartTestVisible = true;
            }
            else
            {
                // Send the stop routine command to module. Don't handle response, just have the
                // monitor thread send a stop test 
                if ((this.testId == VariableArgumentTestId.ParkRegen || this.testId == VariableArgumentTestId.DeviceOutsideReset) && Arguments.Any())
                {
                    // Combine datapoint(s) to send to module.
                    string testArgs = string.Join("§", Arguments.Select(arg => arg.Value));

                    this.Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}§",
                                                                     TestCommand.StopTest,
                                                                     testArgs));
                }
                else if (testId == VariableArgumentTestId.QuickAftDosingSystemTest)
                {
                    this.StopIntakeAirHeaterTest(intakeAirSavedTestArgs);
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}§",
                                                                TestCommand.StopTest));
                }

                // Routines with a status are confirmed by polling. Status-less ones only get start
                // shown again and wait for a reply.
                if ((statusDatapoint != null))
                {
                    System.Threading.Thread waitThread = new System.Threading.Thread(Thread_WaitForTestInactive);
                    waitThread.Start();
                }
                else
                {
                    StartTestVisible = true;
                }
            }

            testResultDescription += BaseResources.TestStopped + System.Environment.NewLine;

            if (includeRecordingInTestResult && recordingService.IsRecording == true)
            {
                StopRecording();
                AddTestResultToVehicleHistory(true);
            }
        }

        /// <summary>
        /// Starts a user-reason recording only when there are datapoints to record and none is
        /// running already.
        /// </summary>
        private void StartRecording()
        {
            if (recordingService.Datapoints?.Count > 0)
            {
                if (!recordingService.IsRecording)
                {
                    recordingService.StartRecording(Common.Entities.StartRecordingReason.User);
                }
            }
        }

        private void StopRecording()
        {
            if (recordingService.IsRecording)
            {
                recordingService.StopRecording();
            }
        }

        /// <summary>
        /// Copies the accumulated description into the result and, when asked and datapoints exist,
        /// attaches the recording's file name and length. It then stores the result in vehicle
        /// history. testResult itself is kept, so a later write stores the same object with a new
        /// description.
        /// </summary>
        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;

                if (includeRecording)
                {
                    if (recordingService.Datapoints?.Count > 0)
                    {
                        testResult.Recording =
                            new VehicleHistoryRecording(recordingService.GetRecordingFileName(), TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                    }
                }

                var vehicleHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                vehicleHistoryStorage.AddTestResult(testResult);

                // Clean up and clear out the test result after it has been added to the vehicle history.
                testResultDescription = string.Empty;
            }
        }

        /// <summary>
        /// Runs on its own thread after TestStart. It locks the controls and polls the status every
        /// 100 ms for confirmation that the routine began. The loop body runs 21 times, because
        /// retry goes from 0 to 20 before the check fails, so about 2.1 s in all.
        /// </summary>
        private void Thread_WaitForTestActive()
        {
            this.waitThreadActive = true;
            ArgumentsEditable = false;
            QuitTestEnabled = StartTestEnabled = false;
            ProgressText = BaseResources.RoutineStarting;
            int retry = 0;
            do
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
                if (IsTestInitiated())
                {
                    testInitiated = true;
                    break;
                }

                System.Threading.Thread.Sleep(100);
            } while (retry++ < 20); // Number of times THIS PG waits for Status Datapoint to change to "Active"

            statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
            // CurrentCheck never shows a start failure. For other tests a failure is logged and
            // left on screen for 1.5 s before UpdateView replaces it, and a running recording is
            // saved with the result.
            if (testId != VariableArgumentTestId.CurrentCheck
                && !IsTestInitiated())
            {
                ProgressText = BaseResources.RoutineFailedStart;
                testResultDescription += ProgressText + " " + System.Environment.NewLine;
                System.Threading.Thread.Sleep(1500);

                if (includeRecordingInTestResult && recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(true);
                }
            }

            if (testId == VariableArgumentTestId.CoolingSystemPerformanceRoutine)
            {
                OnHidePreconditions();
            }

            // waitThreadActive is cleared before the final UpdateView, which would otherwise
            // return without doing anything.
            QuitTestEnabled = true;
            this.waitThreadActive = false;
            UpdateView();
        }

        /// <summary>
        /// Runs on its own thread after TestEnd. It polls the status every 100 ms, about 2.1 s in
        /// all, for the routine to report inactive, then shows a regen warning on success or a stop
        /// failure otherwise.
        /// </summary>
        private void Thread_WaitForTestInactive()
        {
            this.waitThreadActive = true;
            ArgumentsEditable = false;
            QuitTestEnabled = StartTestEnabled = false;
            ProgressText = BaseResources.RoutineStopping;
            int retry = 0;
            do
            {
                if (statusDatapoint != null)
                {
                    statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
                }
                if (IsInactive())
                {
                    break;
                }

                System.Threading.Thread.Sleep(100);
            } while (retry++ < 20); // Number of times THIS PG waits for Status Datapoint to change to "Inactive"

            if (statusDatapoint != null)
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
            }

            if (IsInactive())
            {
                if (testId == VariableArgumentTestId.RegenRequest || testId == VariableArgumentTestId.ForcedParkRegen)
                {
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage(BaseResources.RegenStoppedWarning, null));
                }
            }
            else
            {
                // For SecurityStartResetNormalMode, inactive and not-in-normal-mode are acceptable
                // end states and show no failure. The current progress text is logged, and a
                // running recording is saved with the result.
                if (this.testId == VariableArgumentTestId.SecurityStartResetNormalMode)
                {
                    var tmp = statusDatapoint.Value;

                    if (tmp != BaseResources.Inactive && tmp != Resources.NotInNormalMode)
                    {
                        ProgressText = BaseResources.RoutineFailedStop;
                        System.Threading.Thread.Sleep(1500);
                    }
                    testResultDescription += ProgressText + System.Environment.NewLine;
                    if (includeRecordingInTestResult && recordingService.IsRecording)
                    {
                        StopRecording();
                        AddTestResultToVehicleHistory(true);
                    }
                }
                else
                {
                    ProgressText = BaseResources.RoutineFailedStop;
                    System.Threading.Thread.Sleep(1500);
                    testResultDescription += ProgressText + System.Environment.NewLine;
                }
            }

            QuitTestEnabled = true;
            this.waitThreadActive = false;
            UpdateView();
        }

        /// <summary>
        /// Counts down the routine's run time once a second. Each tick updates TimeRemaining and,
        /// for routines without arguments, the status line. It ends when the status is inactive,
        /// when time runs out, or when cancelled. On a timeout it sends TestEnd itself. For
        /// example, a run time of 1199 s with elapsed "05:30" leaves 869 s, shown as 00:14:29.
        /// </summary>
        private void Thread_AutoShutdown()
        {
            bool isCancelled = false;
            // The module's elapsed-time datapoint is optional. Without it, ParseElapsedTime counts
            // from waitThreadStartTime instead.
            var elapsedTimeDatapoint = DatapointsSubscribed.FirstOrDefault(dp => dp.LongDescription.EndsWith(BaseResources.ElapsedTime));

            DateTime waitThreadStartTime = DateTime.Now;
            TimeSpan runTimeSpan = new TimeSpan(0, 0, autoshutdownThreadRunTime);
            do
            {
                bool elapsedContainsSeconds = true;
                var elapsedTime = this.ParseElapsedTime(elapsedTimeDatapoint, waitThreadStartTime, ref elapsedContainsSeconds);

                TimeSpan remainingTime = runTimeSpan.Subtract(elapsedTime);

                if (Arguments.Count == 0 && statusDatapoint != null)
                {
                    // Update the test status, if no arguments. When arguments increase view size, they get cut off.
                    string testStatus = GetLongTestStatus();
                    if (!string.IsNullOrEmpty(testStatus))
                    {
                        ProgressText = testStatus;
                    }
                    else
                    {
                        ProgressText = BaseResources.TestStatus + ": " + statusDatapoint.Value;
                    }
                }

                if (elapsedContainsSeconds)
                {
                    TimeRemaining = string.Format("{0}: {1:d2}:{2:d2}:{3:d2}", BaseResources.TimeRemaining, remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
                }
                else
                {
                    // Without seconds only hours and minutes are shown. For example, 1199 s run
                    // time with "00:05 HH:MM" elapsed leaves 899 s, shown as 00:14.
                    TimeRemaining = string.Format("{0}(HH:MM): {1:d2}:{2:d2}", BaseResources.TimeRemaining, remainingTime.Hours, remainingTime.Minutes);
                }

                QuitTestEnabled = false;

                if (IsInactive() || elapsedTime >= runTimeSpan)
                {
                    break;
                }

                // Waits one second or until the stop signal, and a signal ends the loop.
                isCancelled = autoShutdownThreadStopSignal.WaitOne(1000);

            } while (!isCancelled);

            QuitTestEnabled = true;

            // Only a timeout with the routine still running sends TestEnd from here. A cancel or a
            // natural end sends nothing.
            if (!isCancelled && !IsInactive())
            {
                // Handle timeout only in this method
                // Send the stop routine command to module and handle a response
                if (testId == VariableArgumentTestId.ParkRegen && Arguments.Any())
                {
                    // Combine datapoint(s) to send to module.
                    string testArgs = string.Join("§", Arguments.Select(arg => arg.Value));

                    Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}§",
                                                                TestCommand.StopTest,
                                                                testArgs));
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}§",
                                                                TestCommand.StopTest));
                }

                // FanOverride and AFTFillTest confirm their end through a TestUpdate reply rather
                // than by polling a status.
                if (testId != VariableArgumentTestId.FanOverride &&
                    testId != VariableArgumentTestId.AFTFillTest)
                {
                    System.Threading.Thread waitThread = new System.Threading.Thread(Thread_WaitForTestInactive);
                    waitThread.Start();
                }
            }

            TimeRemaining = string.Empty;
            autoShutdownThreadActive = false;

            // When the countdown was cancelled because the routine ended, a running recording is
            // saved with the result here.
            if (isCancelled && IsInactive() && includeRecordingInTestResult && recordingService.IsRecording)
            {
                StopRecording();
                AddTestResultToVehicleHistory(true);
            }
        }

        /// <summary>
        /// Walks the message fields, treating each numeric field as a command id. TestInit and
        /// TestIgnOff consume their own fields through i, while TestUpdate and TestFailed consume
        /// none. Non-numeric fields are skipped. For example, a TestIgnOff id followed by "Turn key
        /// off" sets ProgressText to the second field and ends the walk.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            var i = 0;
            while (i < fields.Length)
            {
                short commandId;
                if (short.TryParse(fields[i++], out commandId))
                {
                    switch ((TestCommand)commandId)
                    {
                        case TestCommand.TestInit:
                            this.HandleStartTestCommand(fields, ref i);
                            break;

                        case TestCommand.TestUpdate:
                            this.HandleUpdateSuccessCommand();
                            break;

                        case TestCommand.TestFailed:
                            this.HandleUpdateFailureCommand(fields);
                            break;

                        case TestCommand.TestIgnOff:
                            this.ProgressText = fields[i++];
                            break;

                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Fallback countdown lengths in seconds, used only when GetAutoShutdownThreadRunTime finds
        /// no value from arguments or datapoints. For example, ParkRegen counts down 900 s, which
        /// is 15 minutes.
        /// </summary>
        private static readonly TestIdThreadMap[] MapTestIdThread = new TestIdThreadMap[]
                                                                        {
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.FlowAssistFilterCleaningTest, ThreadRunningTime = 1200 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.DefLeakTest, ThreadRunningTime = 1200 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.CoolingSystemPerformanceRoutine, ThreadRunningTime = 1200 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.MpTmTestIdleRpmButton, ThreadRunningTime = 28 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.MpTmTestCustAccelButton, ThreadRunningTime = 28 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.ActiveRegenDeviceTest, ThreadRunningTime = 28 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.ParkRegen, ThreadRunningTime = 900 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.BlockHeaterTest, ThreadRunningTime = 9 },
                                                                            new TestIdThreadMap() { ID = VariableArgumentTestId.DigitalInternalDpf, ThreadRunningTime = 300 },

                                                                        };

        /// <summary>
        /// Pairs a test id with its fallback countdown length in seconds.
        /// </summary>
        private struct TestIdThreadMap
        {
            public VariableArgumentTestId ID;
            public int ThreadRunningTime;

        }

        /// <summary>
        /// Command State is True for Enabled Start and Command State is False for disable start
        /// </summary>
        private bool CanStopTest()
        {
            // Stop is enabled only while the base reports TestAcceptingInput and StartTestEnabled
            // is true, so the start-enable rules in UpdateView and ViewControlsSpecialSettings
            // also govern stop.
            return TestAcceptingInput && StartTestEnabled;
        }

    }
}
