namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Windows.Input;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Dorvodor.Hds.Common;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Common.Services;
    using Dorvodor.Hds.Plugin.Base.Entities;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.Hds.Plugin.Generic.Model;
    using Dorvodor.Hds.Plugin.Generic.Properties;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using PluginProperties = Dorvodor.Hds.Plugin.Base.Properties;

    /// <summary>
    /// VM for variable argument tests. This Vm will gather user input for test control parameters then
    /// send the inputs to the module. After test command starts it will retrieve status parameters
    /// to display and control the end of the test.
    /// </summary>
    public class VariableArgumentRoutineViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Fixed auto-shutdown limits in seconds, used only when no argument or test-time datapoint
        /// supplies one. For example, 1200 is 20 minutes.
        /// </summary>
        private static readonly TestIdThreadMap[] MapTestIdThread =
        {
            new TestIdThreadMap()
            {
                // defLeakDiagnostics we want to have enough time to complete the test so don't look for
                // inactive state.
                ID = VariableArgumentTestId.DefLeak,
                ThreadRunningTime = 1200
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.DpfSwitchInj,
                ThreadRunningTime = 1200
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.FuelSystemPurging,
                ThreadRunningTime = 1200
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.DpfSwitchOn,
                ThreadRunningTime = 28
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.DpfSwitchOff,
                ThreadRunningTime = 28
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.IndividualCylinderShutoff,
                ThreadRunningTime = 28
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.CheckSum,
                ThreadRunningTime = 900
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.DefSrvcInteCoolFlushingMode,
                ThreadRunningTime = 9
            },
            new TestIdThreadMap()
            {
                ID = VariableArgumentTestId.DefLeakEng3,
                ThreadRunningTime = 300
            }
        };

        private readonly IRecordingService recordingService;
        private Thread autoShutdownThread;
        private bool waitThreadActive = false;
        private bool testStarted = false;
        private bool autoShutdownThreadActive = false;
        private IXvdsDatapoint statusDatapoint = null;
        private IXvdsDatapoint testDp = null;
        private VariableArgumentTestId testId;
        private bool fanOverrideTestActive;
        private bool testInitiated;
        private bool testStopped;
        private string timeRemaining;
        private string testResultDescription;
        private bool includeRecordingInTestResult;
        private int autoshutdownThreadRunTime = 0;
        private readonly ManualResetEvent autoShutdownThreadStopSignal = new ManualResetEvent(false);
        private System.Threading.Timer timerDelayStartTest;
        private DateTime delayedStartBeginTime;
        private DateTime delayedStartCurrentTime;
        private TimeSpan delayedStartTimeSpan;
        private bool delayStartCanBeStopped;
        private IXvdsDatapoint intakeAirOverrideTimeRemaingDatapoint;
        private bool intakeAirTestIsActive;
        private bool displayMessage = true;

        /// <summary>
        /// Saving the arguments that get passed when Start Test intake air heater override
        /// so that if the datapoint for time remaining gets to 0 then the stop command
        /// can get used to turn off the override.
        /// </summary>
        private string[] intakeAirSavedTestArgs;
        private VehicleHistoryTestResult testResult;
        private ICommand stopCommand;
        private IList<IXvdsDatapoint> originalRecordingDatapoints;
        private bool argumentsEditable = true;

        public VariableArgumentRoutineViewModel()
        {
            Arguments = new ObservableCollection<TestArgumentModel>();
            ProgressText = PluginProperties.Resources.StartTestDefaultStatus;
            if (IsInDesignMode)
            {
                // fake up some data in design mode, because it's handy to work with fixed data
                Arguments.Add(new TestArgumentModel()
                {
                    IsEnumerated = true,
                    Description = "Argument one",
                    Enumerations = new ObservableCollection<string>
                    {
                        "one", "two", "three"
                    }
                });
                Arguments.Add(new TestArgumentModel()
                {
                    IsString = true,
                    Description = "Argument two",
                    Length = 13,
                    Value = "string val"
                });
                Arguments.Add(new TestArgumentModel()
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

            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        /// <summary>
        /// Gets or sets the time remaining for auto shut down thread.
        /// </summary>
        /// <value>
        /// The time remaining.
        /// </value>
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value); }
        }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        public ObservableCollection<TestArgumentModel> Arguments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the user can edit the arguments.
        /// </summary>
        /// <value>
        /// A value indicating if the user can edit the arguments.
        /// </value>
        public bool ArgumentsEditable
        {
            get { return argumentsEditable; }
            set { Set(ref argumentsEditable, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this test has arguments.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has argument; otherwise, <c>false</c>.
        /// </value>
        public bool HasArgument
        {
            get { return Arguments.Count > 0; }
        }

        /// <summary>
        /// Gets the stop test command.
        /// </summary>
        /// <value>
        /// The stop test command.
        /// </value>
        public override ICommand StopTestCommand
        {
            get
            {
                // Stop shares the Start button's enabled state. While a test runs, the same button
                // acts as Stop.
                return stopCommand ?? (stopCommand = new RelayCommand(OnStop, () => TestAcceptingInput && StartTestEnabled));
            }
        }

        /// <summary>
        /// Cleans up resources owned by this instance.
        /// </summary>
        public override void Cleanup()
        {
            // A result exists once Start has run. It is saved here even if the run was already
            // saved at stop, because testResult is never cleared.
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

            // Restores the recording datapoints that were in place before HandleStartTestCommand.
            recordingService.Datapoints = originalRecordingDatapoints;

            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">DatapointReceivedEventArgs.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            e.Datapoint.UpdateDescriptions();
            e.Datapoint.UpdateAttributes(DatapointAttributes.Value);
            // Status changes drive the view, but they are ignored while a wait thread is polling.
            if (statusDatapoint != null && e.Datapoint.Id == statusDatapoint.Id)
            {
                UpdateView();
            }

            // A time-remaining value of exactly 0 sends the stop with the saved start arguments.
            // This repeats for every further 0 that is received.
            if (testId == VariableArgumentTestId.IntakeAirHeaterOverride && intakeAirOverrideTimeRemaingDatapoint != null &&
                e.Datapoint.Id == intakeAirOverrideTimeRemaingDatapoint.Id && int.TryParse(e.Datapoint.Value, out var intakeAirHeaterOverrideTest))
            {
                if (intakeAirHeaterOverrideTest == 0)
                {
                    StopIntakeAirHeaterTest(intakeAirSavedTestArgs);
                }
            }
        }

        /// <summary>
        /// Determines whether the test is in an active state.
        /// </summary>
        /// <returns>True if the test is in active state; otherwise false.</returns>
        private bool IsActive()
        {
            switch (testId)
            {
                case VariableArgumentTestId.FanOverride:
                    return fanOverrideTestActive;
                case VariableArgumentTestId.ServHyst:
                    return statusDatapoint.Value == Resources.ServiceHystActive;
                case VariableArgumentTestId.AftSysPurge:
                    string aftStatus = statusDatapoint.Value;
                    return aftStatus == "AFT Dosing System Test" ||
                        aftStatus == "AFT Injector Leak Test" ||
                        aftStatus == "AFT Shutoff Valve Test" ||
                        aftStatus == "Delay" ||
                        aftStatus == "Active";
                case VariableArgumentTestId.DefLeak:
                case VariableArgumentTestId.DefLeakEng3:
                    return statusDatapoint.Value == Resources.DoserPrimed || statusDatapoint.Value == Resources.Primed;
                case VariableArgumentTestId.DpfSwitchInj:
                    // For DpfSwitchInj, reaching the retry limit during a started, unstopped run
                    // counts as active. The dialog is shown once per screen because displayMessage
                    // is never reset.
                    if (testInitiated && !testStopped && statusDatapoint.Value == Resources.RetryLimitReached)
                    {
                        if (displayMessage)
                        {
                            Messenger.Default.Send(new DialogMessage(PluginProperties.Resources.DEFLeakMaxLimitReached, null));
                        }

                        displayMessage = false;

                        return true;
                    }

                    return statusDatapoint.Value == Resources.DoserPrimed;
                case VariableArgumentTestId.DefSwitchInj:
                    return statusDatapoint.Value == Resources.DosingState || statusDatapoint.Value == Resources.Active;

                case VariableArgumentTestId.DefServiceDoserClr:
                    // Only the first access is null-conditional, so a null status datapoint still
                    // throws on the second comparison.
                    return statusDatapoint?.Value.ToUpper() == Resources.OnUpperCase || statusDatapoint.Value.ToUpper() == Resources.OpenUpperCase;

                case VariableArgumentTestId.UpdateHlScaleValues:
                    return testStarted;

                default:
                    // Every default-case test compares the trimmed status case-insensitively with
                    // "active". Any test without a status datapoint that lands here throws.
                    return statusDatapoint.Value.Trim().ToLower().Equals(Resources.ActiveLowerCase, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Determines whether the test is in an inactive state.
        /// </summary>
        /// <returns>True if the test is in an inactive state; otherwise false.</returns>
        private bool IsInactive()
        {
            switch (testId)
            {
                case VariableArgumentTestId.FanOverride:
                    return !fanOverrideTestActive;
                case VariableArgumentTestId.AftSysPurge:
                    string value = statusDatapoint.Value;
                    if (value == Base.Properties.Resources.Inactive ||
                        value == Base.Properties.Resources.NotActive ||
                        value == Base.Properties.Resources.TestCompleted ||
                        value == Base.Properties.Resources.TimerExpired)
                    {
                        return true;
                    }

                    return false;
                case VariableArgumentTestId.ReAlignWiper:
                    string wiperStatus = statusDatapoint.Value;
                    return wiperStatus == "Inactive" ||
                        wiperStatus == "Not Active" ||
                        wiperStatus == "Failed" ||
                        wiperStatus == "Install Required" ||
                        wiperStatus == "Install Complete" ||
                        wiperStatus == "Calibration Complete";
                case VariableArgumentTestId.DpfLtClean:
                    string lowTempCleanStatus = statusDatapoint.Value;
                    return lowTempCleanStatus == "Inactive" ||
                        lowTempCleanStatus == "Test Pass" ||
                        lowTempCleanStatus == "Test Fail";
                case VariableArgumentTestId.DefSwitchInj:
                    return statusDatapoint.Value == Resources.DoserPurging || statusDatapoint.Value == Base.Properties.Resources.Inactive || statusDatapoint.Value == Base.Properties.Resources.NotActive;
                case VariableArgumentTestId.DpfSwitchInj:
                    // After a stop, the retry-limit status ends the DpfSwitchInj run. Before a
                    // stop, it counts as active instead.
                    if (testStopped && testInitiated)
                    {
                        if (statusDatapoint.Value.Trim().ToLower() == Resources.RetryLimitReachedLowerCase)
                        {
                            return true;
                        }
                    }

                    return statusDatapoint.Value.Trim().ToLower() == Base.Properties.Resources.InactiveLowerCase || statusDatapoint.Value.Trim().ToLower() == Resources.DoserPurgingLowerCase;

                case VariableArgumentTestId.DefLeakEng3:
                    return statusDatapoint.Value == Resources.Purging || statusDatapoint.Value == Base.Properties.Resources.NotActive;

                case VariableArgumentTestId.DpfPerClean:
                    string perfCleanStatus = statusDatapoint.Value;
                    return perfCleanStatus == "Inactive" ||
                        perfCleanStatus == "Test Successful" ||
                        perfCleanStatus == "Test Failed";

                case VariableArgumentTestId.DoserClear:
                    return statusDatapoint.Value == "Test Completed" || statusDatapoint.Value == Base.Properties.Resources.NotActive;

                case VariableArgumentTestId.DefServiceDoserClr:
                    // Any value other than ON counts as inactive, so the CLOSED check adds nothing
                    // here.
                    return statusDatapoint?.Value.ToUpper() != Resources.OnUpperCase || statusDatapoint?.Value.ToUpper() == Base.Properties.Resources.ClosedUpperCase;

                case VariableArgumentTestId.UpdateHlScaleValues:
                    return !testStarted;

                case VariableArgumentTestId.KeySwitch:
                    return statusDatapoint.Value.Trim().ToLower() == Base.Properties.Resources.InactiveLowerCase ||
                        statusDatapoint.Value.Trim().ToLower() == Base.Properties.Resources.PassLowerCase ||
                        statusDatapoint.Value.Trim().ToLower() == Resources.RoutineAborted;

                case VariableArgumentTestId.InjectorDriverModuleCalibration:
                    return statusDatapoint.Value.Trim().ToLower().Contains(Base.Properties.Resources.FailedLowerCase) || statusDatapoint.Value.Trim().ToLower().Contains(Base.Properties.Resources.InactiveLowerCase);

                default:
                    // Only the default branch tolerates a missing status datapoint. The named
                    // cases above dereference it directly.
                    if (statusDatapoint == null)
                    {
                        return false;
                    }

                    string testResult = statusDatapoint.Value.Trim().ToLower();
                    switch (testResult)
                    {
                        case "inactive":
                        case "not active":
                        case "prohibited":
                        case "doser purging":
                        case "service hyst test passed":
                        case "service hyst inactive":
                        case "install required":
                            return true;
                    }

                    return false;
            }
        }

        /// <summary>
        /// Gets the long test status.
        /// </summary>
        /// <returns>The long test status.</returns>
        private string GetLongTestStatus()
        {
            // particular tests will use this take appropriate action on datapoint change
            if (statusDatapoint == null || string.IsNullOrEmpty(statusDatapoint.Value))
            {
                return string.Empty;
            }

            switch (testId)
            {
                case VariableArgumentTestId.ServHyst:
                    return statusDatapoint.Value.Replace("Service Hyst", "Hysteresis Test");

                case VariableArgumentTestId.AftSysPurge:
                    switch (statusDatapoint.Value)
                    {
                        case "AFT Dosing System Test":
                            return PluginProperties.Resources.AftDosingSystemTestActive;
                        case "AFT Injector Leak Test":
                            return PluginProperties.Resources.AftInjectorLeakTestActive;
                        case "AFT Shutoff Valve Test":
                            return PluginProperties.Resources.AftShutoffValveTestActive;
                        case "Delay":
                            return PluginProperties.Resources.DelayTimeInProgress;
                        case "Timer Expired":
                            return PluginProperties.Resources.TestTimedOut;
                    }

                    return string.Empty;
                case VariableArgumentTestId.DefLeak:
                case VariableArgumentTestId.DefSwitchInj:
                case VariableArgumentTestId.DpfSwitchInj:
                    if (string.Equals(statusDatapoint.Value, Resources.Active))
                    {
                        return PluginProperties.Resources.TestStatusDoserPriming;
                    }

                    return string.Empty;

                case VariableArgumentTestId.FuelSystemPurging:
                    if (string.Equals(statusDatapoint.Value, Resources.InitializingState))
                    {
                        return PluginProperties.Resources.TestStatusFuelSystemPriming;
                    }

                    return string.Empty;

                case VariableArgumentTestId.DefServiceDoserClr:
                    if (statusDatapoint?.Value.ToUpper() == Resources.OnUpperCase)
                    {
                        // The coolant message text is also appended to the result description on
                        // every status change while the test runs.
                        ProgressText = string.Format(Resources.DefCoolantOpen, Arguments[0].ValueOut);
                    }
                    else
                    {
                        ProgressText = Resources.DefCoolantClose + "\r\n" + PluginProperties.Resources.PressStartToBegin;
                    }

                    if (testStarted && testResult != null)
                    {
                        testResultDescription += ProgressText + Environment.NewLine;
                    }

                    return ProgressText;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether the arguments are populated.
        /// </summary>
        /// <returns>True if the arguments are populated; otherwise false.</returns>
        private bool ArgumentsPopulated()
        {
            return Arguments.All(arg => arg.UserEntryValid);
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        private void UpdateView()
        {
            if (statusDatapoint != null)
            {
                // waiting for thread to handle changes.
                if (waitThreadActive)
                {
                    return;
                }

                statusDatapoint.UpdateAttributes(DatapointAttributes.Value);
                if (IsActive())
                {
                    testStarted = true;
                    if (timerDelayStartTest != null)
                    {
                        timerDelayStartTest.Dispose();
                        timerDelayStartTest = null;
                    }

                    QuitTestEnabled = IsQuitTestEnabled();
                    StartTestEnabled = true;
                    StopTestVisible = true;
                    ArgumentsEditable = false;
                    // This line runs on every status event while the test is active, so "Test
                    // Started" can be appended to the result several times.
                    testResultDescription += PluginProperties.Resources.TestStarted + Environment.NewLine;
                }
                else if (IsInactive())
                {
                    testStarted = false;
                    testInitiated = false;
                    testStopped = false;
                    StartTestEnabled = ArgumentsPopulated();
                    StartTestVisible = true;
                    ArgumentsEditable = true;
                    QuitTestEnabled = true;
                    // Join blocks until the countdown thread notices the signal, up to one 1 s
                    // wait. It must not run on that thread itself.
                    if (autoShutdownThreadActive)
                    {
                        autoShutdownThreadStopSignal.Set();
                        autoShutdownThread.Join();
                    }
                }
                else
                {
                    StartTestVisible = true;
                    QuitTestEnabled = true;
                    
                    // DpfLtClean keeps Start and the arguments usable while in an intermediate
                    // status.
                    if (testId == VariableArgumentTestId.DpfLtClean)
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

                string status = GetLongTestStatus();
                if (string.IsNullOrEmpty(status))
                {
                    ProgressText = PluginProperties.Resources.TestStatus + ": " + statusDatapoint.Value;
                }
                else
                {
                    ProgressText = status;
                }

                // This is called on every update, and it only creates a thread when the test is
                // active and no countdown is running.
                StartAutoShutdownThread();
                ViewControlsSpecialSettings();
            }
            else
            {
                // Without a status datapoint, the intake air heater enables Start from the current
                // selection instead of from argument validity.
                if (testId == VariableArgumentTestId.IntakeAirHeaterOverride)
                {
                    StartTestEnabled = SetStartTestButtonEnabledOnSelection();
                    if (StartTestEnabled)
                    {
                        ProgressText = PluginProperties.Resources.StartTestDefaultStatus;
                    }
                    else
                    {
                        ProgressText = string.Empty;
                    }

                    QuitTestEnabled = true;
                }
                else
                {
                    StartTestEnabled = ArgumentsPopulated();
                    QuitTestEnabled = true;
                }
            }
        }

        /// <summary>
        /// Updates the view.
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
        /// Updates the view.
        /// </summary>
        private void UpdateFanOverrideView()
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
            else
            {
                StartTestEnabled = false;
                StartTestVisible = true;
                ArgumentsEditable = false;
                QuitTestEnabled = true;
            }

            StartAutoShutdownThread();
        }

        private bool IsQuitTestEnabled()
        {
            VariableArgumentTestId testIDs = testId;
            switch (testIDs)
            {
                case VariableArgumentTestId.ReAlignWiper:
                case VariableArgumentTestId.ServHyst:
                case VariableArgumentTestId.DpfLtClean:
                case VariableArgumentTestId.InjectorCodingEngine1:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Stops the intake air heater test.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private void StopIntakeAirHeaterTest(string[] args)
        {
            Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}§", TestCommand.TestControlOverrideStop, string.Join("§", args)));
        }

        /// <summary>
        /// The timer callback for the start test delay.
        /// </summary>
        /// <param name="obj">Object to be passed to callback method.</param>
        private void Timer_Callback(object obj)
        {
            delayStartCanBeStopped = true;
            delayedStartCurrentTime = DateTime.Now;
            TimeSpan diffTime = delayedStartCurrentTime.Subtract(delayedStartBeginTime);
            // The remaining time is whole seconds with truncation. For example, with 60 s set, 1.3
            // s elapsed shows 58.
            ProgressText = string.Format(Resources.TestStartsInSome, (delayedStartTimeSpan.Ticks - diffTime.Ticks) / TimeSpan.TicksPerSecond);
            if (diffTime >= delayedStartTimeSpan)
            {
                // Cleared before sending so a stop arriving now sends a real stop rather than only
                // cancelling the timer.
                delayStartCanBeStopped = false;
                if (Arguments.Any())
                {
                    string args = string.Join(
                        "§",
                        Arguments.Select(arg => arg.ValueOut));
                    Module.SendMessageResponse(0, string.Format("{0:d}§{1}§", TestCommand.TestControlOverrideStart, args));
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}§", TestCommand.TestControlOverrideStart));
                }

                if (statusDatapoint != null)
                {
                    Thread waitTestActive = new Thread(Thread_WaitForTestActive);
                    waitTestActive.Start();
                }

                // The callback disposes its own timer. A tick already queued can still run, but it
                // finds the field null.
                if (timerDelayStartTest != null)
                {
                    timerDelayStartTest.Dispose();
                    timerDelayStartTest = null;
                }
            }
        }

        /// <summary>
        /// Determines whether the test is initiated.
        /// </summary>
        /// <returns><c>True</c> if the test was initiated; otherwise <c>false</c>.</returns>
        private bool IsTestInitiated()
        {
            switch (testId)
            {
                case VariableArgumentTestId.DefLeak:
                case VariableArgumentTestId.DefLeakEng3:
                case VariableArgumentTestId.DpfSwitchInj:
                    // These tests count any priming stage as initiated, even though IsActive waits
                    // for the primed state.
                    return statusDatapoint.Value == Resources.Active || statusDatapoint.Value == Resources.DoserPrimed
                        || statusDatapoint.Value == Resources.Primed || statusDatapoint.Value == Resources.Priming;
                case VariableArgumentTestId.FuelSystemPurging:
                    return statusDatapoint.Value == Resources.Active || statusDatapoint.Value == Resources.InitializingState;

                case VariableArgumentTestId.ReAlignWiper:
                    string wiperStatus = statusDatapoint.Value;
                    return wiperStatus == "Active" ||
                        wiperStatus == "Failed" ||
                        wiperStatus == "Install Complete" ||
                        wiperStatus == "Calibration Complete";

                case VariableArgumentTestId.DefSwitchInj:
                    return statusDatapoint.Value == Resources.Active || statusDatapoint.Value == Resources.DosingState;

                case VariableArgumentTestId.StartStopPassThru:
                    return testStarted && statusDatapoint.Value == PluginProperties.Resources.Inactive;

                default:
                    return IsActive();
            }
        }

        /// <summary>
        /// Parses the elapsed time for this test.
        /// </summary>
        /// <param name="timeElapsedDatapoint">The time elapsed datapoint.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="elapsedContainsSeconds">The elapsed contains seconds.</param>
        /// <returns>The elapsed time.</returns>
        private TimeSpan ParseElapsedTime(IXvdsDatapoint timeElapsedDatapoint, DateTime startTime, ref bool elapsedContainsSeconds)
        {
            TimeSpan elapsedTime;
            if (timeElapsedDatapoint != null && timeElapsedDatapoint.IsValidValue)
            {
                // "HH:MM" values are read from fixed positions: characters 0–1 are hours and 3–4
                // are minutes. For example, "01:30 HH:MM" gives 1 h 30 m with no seconds.
                if (timeElapsedDatapoint.Value.EndsWith("HH:MM"))
                {
                    string[] timeParts = new string[] { timeElapsedDatapoint.Value.Substring(0, 2), timeElapsedDatapoint.Value.Substring(3, 2) };
                    elapsedTime = new TimeSpan(int.Parse(timeParts[0], CultureInfo.CurrentCulture), int.Parse(timeParts[1], CultureInfo.CurrentCulture), 0);
                    elapsedContainsSeconds = false;
                }
                else
                {
                    // Without the suffix, the count of parts decides the units: three parts are
                    // h:m:s, two are m:s, one is seconds. A non-numeric part throws.
                    string[] timeParts = timeElapsedDatapoint.Value.Split(':');
                    if (timeParts.Length == 3)
                    {
                        elapsedTime = new TimeSpan(int.Parse(timeParts[0], CultureInfo.CurrentCulture), int.Parse(timeParts[1], CultureInfo.CurrentCulture), int.Parse(timeParts[2], CultureInfo.CurrentCulture));
                    }
                    else if (timeParts.Length == 2)
                    {
                        elapsedTime = new TimeSpan(0, int.Parse(timeParts[0], CultureInfo.CurrentCulture), int.Parse(timeParts[1], CultureInfo.CurrentCulture));
                    }
                    else
                    {
                        elapsedTime = new TimeSpan(0, 0, int.Parse(timeParts[0], CultureInfo.CurrentCulture));
                    }
                }
            }
            else
            {
                elapsedTime = DateTime.Now.Subtract(startTime);
            }

            return elapsedTime;
        }

        /// <summary>
        /// Gets the auto shutdown thread run time.
        /// </summary>
        /// <returns>Run time for thread in seconds.</returns>
        private int GetAutoShutdownThreadRunTime()
        {
            // Precedence for the run time is: the argument for FanOverride; the first argument for
            // DefServiceDoserClr and UpdateHlScaleValues; a subscribed "test time" or "test
            // length" datapoint; then the static table; otherwise 0.
            int sec = 0;
            if (testId == VariableArgumentTestId.FanOverride)
            {
                var args = Arguments.FirstOrDefault(arg => arg.Description.ToLower().Contains(Resources.RequestTimeLowerCase));
                // This throws if FanOverride has no request-time argument. A non-numeric value
                // gives 0, which disables auto shutdown.
                int.TryParse(args.Value, out int runTime);

                return runTime;
            }

            if (testId == VariableArgumentTestId.DefServiceDoserClr || testId == VariableArgumentTestId.UpdateHlScaleValues)
            {
                int.TryParse(Arguments[0].Value, out int value);
                return value;
            }

            foreach (IXvdsDatapoint dp in DatapointsSubscribed)
            {
                if (dp.LongDescription.Trim().ToLower().EndsWith(Resources.TestTimeLowerCase) || dp.LongDescription.Trim().ToLower().EndsWith(Resources.TestLengthLowerCase))
                {
                    dp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Status);
                    string val = dp.Value;
                    if (val.Contains(":"))
                    {
                        // The value must have three parts. For example, "00:20:00" gives 1199, one
                        // second under the module's value. Two parts throws here.
                        string[] hms = val.Split(':');
                        int.TryParse(hms[0], out int hours);
                        int.TryParse(hms[1], out int minutes);
                        int.TryParse(hms[2], out int seconds);

                        return hours * 3600 + minutes * 60 + seconds - 1;
                    }
                }
            }

            // for tests that have a static run time
            for (int i = 0; i < MapTestIdThread.Length; i++)
            {
                if (MapTestIdThread[i].ID == testId)
                {
                    return MapTestIdThread[i].ThreadRunningTime;
                }
            }

            return sec;
        }

        /// <summary>
        /// Handles the start test command.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="index">The index.</param>
        private void HandleStartTestCommand(string[] fields, ref int index)
        {
            // The layout after the command is: datapoint id, parameter count, test id, argument
            // count, then each argument's own fields. The order of the parses below must match it.
            index++;
            uint datapointId = uint.Parse(fields[index++], CultureInfo.CurrentCulture);
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();
            int parameterCount = int.Parse(fields[index++], CultureInfo.CurrentCulture);
            // testId must be set before PopulateAssociatedParameters, CreateArgumentsPerTestId and
            // CreateTestArgument, because all three branch on it.
            testId = (VariableArgumentTestId)int.Parse(fields[index++], CultureInfo.CurrentCulture);

            // store the testDp for use when test actually starts.
            testDp = Module.CreateDatapoint(datapointId);
            // This handler is removed only in Cleanup.
            Module.DatapointReceived += Module_DatapointReceived;
            PopulateAssociatedParameters(parameterCount);

            if (testId == VariableArgumentTestId.IntakeAirHeaterOverride)
            {
                // The time-remaining datapoint is looked up by a fixed id. When it reads 0,
                // Module_DatapointReceived sends the stop command.
                intakeAirOverrideTimeRemaingDatapoint = Module.GetDatapoint(1902);
            }

            // look for a status indicator in the associated parameters. if there is one we can pull it out and control the view with it,
            // IsTestActive, IsTestFinished, etc.
            DatapointModel statusDp = ParameterList.Datapoints?.FirstOrDefault(dp => dp.Description.Trim().ToLower().EndsWith(PluginProperties.Resources.StatusLowerCase));
            if (statusDp != null)
            {
                // Every other test removes the status datapoint from the displayed list because
                // the status text drives the view instead. DefServiceDoserClr keeps it on screen.
                if (testId != VariableArgumentTestId.DefServiceDoserClr)
                {
                    ParameterList.Datapoints.Remove(statusDp);
                }

                statusDatapoint = statusDp.Datapoint;
            }

            // The argument count is read after the associated parameters are populated. Only the
            // fields array position matters, not when it is parsed.
            ushort argCount = ushort.Parse(fields[index++], CultureInfo.CurrentCulture);

            // create the correct number of arguments, setting their values to a default value or nothing;
            CreateArgumentsPerTestId();
            for (ushort i = 0; i < argCount; i++)
            {
                TestArgumentModel model = CreateTestArgument(fields, ref index);

                // A null model means the argument was skipped, but its description id was still
                // consumed from fields. An enumerated argument that is skipped this way leaves its
                // type and enum fields unread.
                if (model != null)
                {
                    // An enumerated argument defaults to its first entry so that
                    // ArgumentsPopulated can become true with no user action. AftSysPurge starts
                    // with no selection.
                    if (testId != VariableArgumentTestId.AftSysPurge && model.Enumerations.Any())
                    {
                        model.Value = model.Enumerations[0];
                    }

                    Arguments.Add(model);
                    // Every argument value change re-evaluates whether Start is enabled.
                    model.PropertyChanged += Arg_PropertyChanged;
                }
            }

            ModifyArgumentsPerTestID();

            UpdateView();
            RaisePropertyChanged(() => HasArgument);
            ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);

            // The previous list is saved so Cleanup can restore it. Until Cleanup, recordings use
            // this screen's subscribed datapoints.
            originalRecordingDatapoints = recordingService.Datapoints;
            recordingService.Datapoints = DatapointsSubscribed;
            // A recording is attached to the result only for this one module and test pair, and
            // only when there is something to record.
            if (Module.ModuleId == 1350 && testId == VariableArgumentTestId.PmInduceDpfLoaded)
            {
                if (recordingService.Datapoints?.Count > 0)
                {
                    includeRecordingInTestResult = true;
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of an argument.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">PropertyChangedEventArgs.</param>
        private void Arg_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                StartTestEnabled = ArgumentsPopulated();
            }
        }

        /// <summary>
        /// Called after arguments are created for the test.
        /// </summary>
        private void ModifyArgumentsPerTestID()
        {
            switch (testId)
            {
                case VariableArgumentTestId.ReAlignWiper:
                    Arguments[0].Description = Resources.Procedure;
                    break;
                case VariableArgumentTestId.StartStopPassThru:
                    Arguments[0].Description = Resources.ResetOptions;
                    break;
            }
        }

        /// <summary>
        /// Creates arguments for the current test based on test id. This will take the form of additional
        /// arguments, which can be done in the needed view if modified over and above creating the argument.
        /// This method is called for all tests, if a test id does not qualify it just moves on. This is an
        /// easy implementation for just making more arguments for the test without calling into the module
        /// for that argument.
        /// </summary>
        private void CreateArgumentsPerTestId()
        {
            switch (testId)
            {
                case VariableArgumentTestId.IndividualCylinderShutoff:
                case VariableArgumentTestId.DpfSwitchOn:
                case VariableArgumentTestId.DpfSwitchOff:
                    Arguments.Add(new TestArgumentModel()
                    {
                        Description = Resources.DelayTime,
                        IsNumeric = true,
                        Maximum = "120",
                        Minimum = "0",
                        Units = "sec",
                        Value = "60"
                    });
                    break;
            }
        }

        /// <summary>
        /// Starts the automatic shutdown thread.
        /// </summary>
        private void StartAutoShutdownThread()
        {
            // Only an active test gets a countdown. A run time of 0 from
            // GetAutoShutdownThreadRunTime means the test is never auto-stopped.
            if (!IsActive())
            {
                return;
            }

            autoshutdownThreadRunTime = GetAutoShutdownThreadRunTime();

            // only want one thread running
            if (autoshutdownThreadRunTime > 0 && !autoShutdownThreadActive)
            {
                autoShutdownThread = new Thread(Thread_AutoShutdown);
                autoShutdownThread.Start();
            }
        }

        /// <summary>
        /// Views the controls special settings.
        /// </summary>
        private void ViewControlsSpecialSettings()
        {
            switch (testId)
            {
                case VariableArgumentTestId.DefLeak:
                case VariableArgumentTestId.DefLeakEng3:
                case VariableArgumentTestId.DpfSwitchInj:
                    // These raw strings must match the module's status text exactly, including
                    // case.
                    switch (statusDatapoint.Value)
                    {
                        case "Doser Primed":
                        case "Primed":
                            StopTestVisible = true;
                            StartTestEnabled = true;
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
                case VariableArgumentTestId.DefSwitchInj:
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
                case VariableArgumentTestId.FuelSystemPurging:
                    // Quit is blocked while the purge is running or initializing.
                    QuitTestEnabled = !(statusDatapoint.Value == Resources.Active || statusDatapoint.Value == Resources.InitializingState);
                    break;
                case VariableArgumentTestId.DoserClear:
                case VariableArgumentTestId.IndividualCylinderShutoff:
                case VariableArgumentTestId.DpfSwitchOn:
                case VariableArgumentTestId.DpfSwitchOff:
                    if (IsActive())
                    {
                        QuitTestEnabled = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Skips the test argument.
        /// </summary>
        /// <param name="desc">The desc.</param>
        /// <returns>Returns true or false if to skip the current argument.</returns>
        private bool SkipTestArgument(string desc)
        {
            if (testId == VariableArgumentTestId.FanOverride)
            {
                // This argument is hidden from the user and not sent to the module.
                if (desc.Trim().ToLower().Equals("fan clutch tool request level"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Creates the test argument.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="index">The index.</param>
        /// <returns>Test argument.</returns>
        private TestArgumentModel CreateTestArgument(string[] fields, ref int index)
        {
            // The description id is parsed as ushort, while the test datapoint id is parsed as
            // uint. An id above 65535 throws here.
            ushort descId = ushort.Parse(fields[index++], CultureInfo.CurrentCulture);
            IXvdsDatapoint tmpDp = Module.CreateDatapoint(descId);
            tmpDp.UpdateDescriptions();
            string desc = tmpDp.LongDescription;
            if (SkipTestArgument(desc))
            {
                return null;
            }

            // Each type consumes a different number of following fields: numeric takes min, max
            // and units; enumerated takes a count and then that many values; string takes a
            // length. Any other type throws and aborts the ready handling.
            ushort type = ushort.Parse(fields[index++], CultureInfo.CurrentCulture);
            switch (type)
            {
                case 1: // numeric
                    return new TestArgumentModel()
                    {
                        Description = desc,
                        IsNumeric = true,
                        Minimum = fields[index++],
                        Maximum = fields[index++],
                        Units = fields[index++],
                        Value = SetNumericTestArgDefaultValue()
                    };
                case 2: // enumerated
                    int howManyEnums = int.Parse(fields[index++], CultureInfo.CurrentCulture);
                    TestArgumentModel model = new TestArgumentModel()
                    {
                        Description = desc,
                        IsEnumerated = true
                    };
                    for (int i = 0; i < howManyEnums; i++)
                    {
                        model.Enumerations.Add(fields[index++]);
                    }

                    return model;
                case 3: // string
                    return new TestArgumentModel()
                    {
                        Description = desc,
                        IsString = true,
                        Length = int.Parse(fields[index++], CultureInfo.CurrentCulture)
                    };
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Sets the numeric test arg default value.
        /// </summary>
        /// <returns>The numeric test argument default value.</returns>
        private string SetNumericTestArgDefaultValue()
        {
            switch (testId)
            {
                case VariableArgumentTestId.CheckSum:
                    return "1200";

                case VariableArgumentTestId.FanOverride:
                    return "60";

                case VariableArgumentTestId.AftSysPurge:
                case VariableArgumentTestId.DoserClear:
                    return "60";

                case VariableArgumentTestId.DefServiceDoserClr:
                     // The default for this test is also its auto-shutdown time in seconds,
                     // because GetAutoShutdownThreadRunTime reads Arguments[0].
                     return "30";

                default:
                    return string.Empty;
            }
        }

        private bool SetStartTestButtonEnabledOnSelection()
        {
            // With more than one argument, Start is always enabled. The check below only runs for
            // a single argument.
            if (Arguments.Count > 1)
            {
                return true;
            }

            // This takes the last character of the first argument's description and matches it
            // against subscribed datapoint descriptions. A datapoint that matches both that
            // character and the selected enumeration value blocks Start. An empty description
            // throws here.
            string argumentDescription = Arguments[0].Description.Substring(Arguments[0].Description.Length - 1);
            string cylinderNumber = string.Empty;
            foreach (TestArgumentModel argument in Arguments)
            {
                if (argument.Enumerations.Any())
                {
                    cylinderNumber = argument.Value;
                    break;
                }
            }

            foreach (IXvdsDatapoint datapoint in DatapointsSubscribed)
            {
                if (datapoint.LongDescription.ToUpper().Contains(argumentDescription.ToUpper()) && datapoint.ValueWithUnit.Trim().ToUpper(CultureInfo.CurrentCulture).Contains(cylinderNumber.Trim().ToUpper()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called when a "Start" command is issued.
        /// </summary>
        protected override void OnStart()
        {
            // testStopped is cleared on each start so IsActive and IsInactive for DpfSwitchInj
            // judge the new run.
            testStopped = false;

            // Any earlier pending delayed start is cancelled so that only one timer can fire the
            // start command.
            if (timerDelayStartTest != null)
            {
                timerDelayStartTest.Dispose();
                timerDelayStartTest = null;
            }

            TestArgumentModel delayTime = Arguments.FirstOrDefault(arg => arg.Description.ToLower() == Resources.DelayTimeLowerCase);
            string delayTimeValue = string.Empty;
            if (delayTime != null)
            {
                delayTimeValue = delayTime.Value;
            }

            // A missing, non-numeric or zero delay starts immediately. A positive delay instead
            // polls every 200 ms in Timer_Callback, with the first tick at once.
            if (int.TryParse(delayTimeValue, out int delayStartTimeInSeconds) && delayStartTimeInSeconds > 0)
            {
                StopTestVisible = true;
                delayedStartBeginTime = DateTime.Now;
                delayedStartTimeSpan = new TimeSpan(0, 0, delayStartTimeInSeconds);
                timerDelayStartTest = new System.Threading.Timer(Timer_Callback, null, 0, 200);
            }
            else
            {
                if (testId == VariableArgumentTestId.IntakeAirHeaterOverride)
                {
                    // The intake air heater takes a single 0/1 control value. It is saved so the
                    // same value can be sent with the stop command.
                    string controlValue = Arguments[0].Value == PluginProperties.Resources.Off ? "0" : "1";
                    intakeAirSavedTestArgs = new string[] { controlValue };
                    // The immediate start message has no trailing separator, while the delayed
                    // start in Timer_Callback adds one.
                    Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}", TestCommand.TestControlOverrideStart, controlValue));
                }
                else if (Arguments.Any())
                {
                    string args = string.Join(
                        "§",
                        Arguments.Select(arg => arg.ValueOut));
                    // ValueOut is sent here, whereas the CheckSum/DpfLtClean stop command sends
                    // Value.
                    Module.SendMessageResponse(0, string.Format("{0:d}§{1:s}", TestCommand.TestControlOverrideStart, args));
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.TestControlOverrideStart));
                }

                if (testId == VariableArgumentTestId.StartStopPassThru)
                {
                    // StartStopPassThru has no active status of its own. IsTestInitiated reads
                    // this flag together with an Inactive status as success.
                    testStarted = true;
                }

                // Without a status datapoint there is nothing to poll. The success and failure
                // replies drive the view instead.
                if (statusDatapoint != null)
                {
                    Thread waitTestActive = new Thread(Thread_WaitForTestActive);
                    waitTestActive.Start();
                }
            }

            // One result object is created per screen and reused across starts. Each start appends
            // its arguments to the same description.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            if (testResult != null && Arguments.Any())
            {
                AddArgumentInfoToTestResults();
            }

            // Recording starts after the start command has been sent, including the delayed case,
            // so the delay period is recorded too.
            if (includeRecordingInTestResult)
            {
                StartRecording();
            }
        }

        private void AddArgumentInfoToTestResults()
        {
            foreach (TestArgumentModel argument in Arguments)
            {
                if (argument.IsEnumerated || argument.IsString)
                {
                    testResultDescription += argument.Description + " : " + argument.Value + ". ";
                }
                else if (argument.IsNumeric)
                {
                    // Numeric arguments record the value sent (ValueOut) with its units. The other
                    // types record the displayed Value.
                    testResultDescription += argument.Description + " : " + argument.ValueOut + " " + argument.Units + ". ";
                }
            }

            testResultDescription += Environment.NewLine;
        }

        /// <summary>
        /// Called when a "Stop" command is issued.
        /// </summary>
        protected override void OnStop()
        {
            testStopped = true;
            // UpdateHlScaleValues keeps testStarted so that HandleUpdateSuccessCommand can treat
            // the next success as the end of the run.
            if (testId != VariableArgumentTestId.UpdateHlScaleValues)
            {
                testStarted = false;
            }

            // delayStartCanBeStopped is set on the first timer tick, and that tick runs at once.
            // So a stop before the start command goes out only cancels the timer and sends nothing
            // to the module.
            if (delayStartCanBeStopped && timerDelayStartTest != null)
            {
                timerDelayStartTest.Dispose();
                timerDelayStartTest = null;
                ProgressText = PluginProperties.Resources.StartTestDefaultStatus;
                StartTestVisible = true;
            }
            else
            {
                // Only these two tests repeat their argument values in the stop message. Every
                // other test except the intake air heater sends a bare stop.
                if ((testId == VariableArgumentTestId.CheckSum || testId == VariableArgumentTestId.DpfLtClean) && Arguments.Any())
                {
                    Module.SendMessageResponse(0, string.Format(
                        "{0:d}§{1:s}§",
                        TestCommand.TestControlOverrideStop,
                        string.Join(
                            "§",
                            Arguments.Select(arg => arg.Value))));
                }
                else if (testId == VariableArgumentTestId.IntakeAirHeaterOverride)
                {
                    StopIntakeAirHeaterTest(intakeAirSavedTestArgs);
                }
                else
                {
                    Module.SendMessageResponse(0, string.Format("{0:d}§", TestCommand.TestControlOverrideStop));
                }

                if (statusDatapoint != null)
                {
                    Thread waitTestInactive = new Thread(Thread_WaitForTestInactive);
                    waitTestInactive.Start();
                }
                else
                {
                    StartTestVisible = true;
                }
            }

            testResultDescription += PluginProperties.Resources.TestStopped + Environment.NewLine;
            // With a recording, the result is saved at stop. Cleanup then saves it again without
            // the recording, since testResult remains set.
            if (includeRecordingInTestResult && recordingService.IsRecording)
            {
                StopRecording();
                AddTestResultToVehicleHistory(true);
            }
        }

        /// <summary>
        /// Starts the recording.
        /// </summary>
        private void StartRecording()
        {
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                recordingService.StartRecording(StartRecordingReason.TestControl, null);
            }
        }

        /// <summary>
        /// Stops the recording.
        /// </summary>
        private void StopRecording()
        {
            if (recordingService.IsRecording)
            {
                recordingService.StopRecording();
            }
        }

        /// <summary>
        /// Add the test result and recording (if any) to the vehicle history.
        /// </summary>
        /// <param name="includeRecording">
        /// If the result includes a recording, specifies if that result should be added to the vehicle history.
        /// </param>
        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;

                if (includeRecording)
                {
                    if (recordingService.Datapoints?.Count > 0)
                    {
                        testResult.Recording = new VehicleHistoryRecording(
                                recordingService.GetRecordingFileName(),
                                TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                    }
                }

                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                // The description is cleared after each save, so each later save holds only what
                // happened since the last one.
                testResultDescription = string.Empty;
            }
        }

        /// <summary>
        /// Thread for waiting on the test to transition into an active state.
        /// </summary>
        private void Thread_WaitForTestActive()
        {
            waitThreadActive = true;
            ArgumentsEditable = false;
            QuitTestEnabled = StartTestEnabled = false;
            ProgressText = PluginProperties.Resources.RoutineStarting;

            // don't want to wait forever hence the loop with a timeout
            for (int i = 0; i <= 20; i++)
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Status);
                if (IsTestInitiated())
                {
                    testInitiated = true;
                    break;
                }

                Thread.Sleep(100);
            }

            statusDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Status);

            // InjectorDriverModuleCalibration is never reported as failing to start, even if it is
            // not yet initiated.
            if (testId != VariableArgumentTestId.InjectorDriverModuleCalibration && !IsTestInitiated())
            {
                ProgressText = PluginProperties.Resources.RoutineFailedStart;
                testResultDescription += ProgressText + " " + Environment.NewLine;

                // taking a pause so users have time to see message before they are allowed to take another action
                Thread.Sleep(1500);
                if (includeRecordingInTestResult && recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(true);
                }
            }

            if (testId == VariableArgumentTestId.FuelSystemPurging)
            {
                OnHidePreconditions();
            }

            QuitTestEnabled = true;
            // The flag must be cleared before UpdateView, or UpdateView would return without doing
            // anything.
            waitThreadActive = false;
            UpdateView();
        }

        /// <summary>
        /// Thread for waiting on the test to transition into an inactive state.
        /// </summary>
        private void Thread_WaitForTestInactive()
        {
            waitThreadActive = true;
            ArgumentsEditable = false;
            QuitTestEnabled = StartTestEnabled = false;
            ProgressText = PluginProperties.Resources.RoutineStopping;
            // Uses the same 21 × 100 ms window as the start wait.
            for (int i = 0; i <= 20; i++)
            {
                if (statusDatapoint != null)
                {
                    statusDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Status);
                }

                if (IsInactive())
                {
                    break;
                }

                Thread.Sleep(100);
            }

            if (statusDatapoint != null)
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Status);
            }

            if (!IsInactive())
            {
                // For PmInduceDpfLoaded, staying in "Not In Normal Mode" counts as a stop without
                // the failure message. Its recording is saved here whether or not the stop was
                // confirmed.
                if (testId != VariableArgumentTestId.PmInduceDpfLoaded)
                {
                    ProgressText = PluginProperties.Resources.RoutineFailedStop;
                    Thread.Sleep(1500);
                    testResultDescription += ProgressText + Environment.NewLine;
                }
                else
                {
                    string status = statusDatapoint.Value;
                    if (status != Base.Properties.Resources.Inactive && status != Resources.NotInNormalMode)
                    {
                        ProgressText = PluginProperties.Resources.RoutineFailedStop;
                        Thread.Sleep(1500);
                    }

                    testResultDescription += ProgressText + Environment.NewLine;

                    if (includeRecordingInTestResult && recordingService.IsRecording)
                    {
                        StopRecording();
                        AddTestResultToVehicleHistory(true);
                    }
                }
            }
            else
            {
                // these routines want an additional response
                switch (testId)
                {
                    case VariableArgumentTestId.DpfSwitchProtectionOn:
                    case VariableArgumentTestId.DpfSwitchProtectionOff:
                        Messenger.Default.Send(new DialogMessage(PluginProperties.Resources.RegenStoppedWarning, null));
                        break;
                }
            }

            QuitTestEnabled = true;
            waitThreadActive = false;
            UpdateView();
        }

        /// <summary>
        /// Thread for waiting for the test to end; according to time remaining sent by module.
        /// </summary>
        private void Thread_AutoShutdown()
        {
            // The flag is set on the new thread, so two quick StartAutoShutdownThread calls can
            // both pass the "only one thread" check before it is set.
            autoShutdownThreadActive = true;
            // The signal is reset here rather than at creation because the inactive handlers set
            // it to end the previous run.
            autoShutdownThreadStopSignal.Reset();
            bool timedOut = false;

            // If no elapsed-time datapoint exists, or it has no valid value, elapsed time falls
            // back to wall time since this thread began.
            IXvdsDatapoint elapsedTimeDatapoint = DatapointsSubscribed.FirstOrDefault(dp => dp.LongDescription.EndsWith(PluginProperties.Resources.ElapsedTime));
            DateTime startTime = DateTime.Now;
            TimeSpan shutDownTimeSpan = new TimeSpan(0, 0, autoshutdownThreadRunTime);

            do
            {
                bool timeContainsSeconds = true;
                TimeSpan elapsedTime = ParseElapsedTime(elapsedTimeDatapoint, startTime, ref timeContainsSeconds);
                // Example: a 1200 s run with 65 s elapsed displays 00:18:55. The Hours format
                // drops whole days, and the value goes negative once elapsed time passes the
                // limit.
                TimeSpan displayTime = shutDownTimeSpan.Subtract(elapsedTime);
                // When there are no arguments this thread also refreshes the status text each
                // second. With arguments, only UpdateView does.
                if (!Arguments.Any() && statusDatapoint != null)
                {
                    string longStatus = GetLongTestStatus();
                    if (string.IsNullOrEmpty(longStatus))
                    {
                        ProgressText = PluginProperties.Resources.TestStatus + ": " + statusDatapoint.Value;
                    }
                    else
                    {
                        ProgressText = longStatus;
                    }
                }

                if (timeContainsSeconds)
                {
                    TimeRemaining = $"{PluginProperties.Resources.TimeRemaining}: {displayTime.Hours:d2}:{displayTime.Minutes:d2}:{displayTime.Seconds:d2}";
                }
                else
                {
                    TimeRemaining = $"{PluginProperties.Resources.TimeRemaining}(HH:MM): {displayTime.Hours:d2}:{displayTime.Minutes:d2}";
                }

                if (IsInactive() || elapsedTime >= shutDownTimeSpan)
                {
                    break;
                }
            }
            while (!(timedOut = autoShutdownThreadStopSignal.WaitOne(1000, false)));

            // Reaching the time limit with the test still active sends the stop. FanOverride and
            // UpdateHlScaleValues have no status to wait on and finish via the success reply.
            if (!timedOut && !IsInactive())
            {
                Module.SendMessageResponse(0, string.Format("{0:d}§", TestCommand.TestControlOverrideStop));
                if (testId != VariableArgumentTestId.FanOverride && testId != VariableArgumentTestId.UpdateHlScaleValues)
                {
                    Thread waitTestInactive = new Thread(Thread_WaitForTestInactive);
                    waitTestInactive.Start();
                }
            }

            TimeRemaining = string.Empty;
            autoShutdownThreadActive = false;
            // Only a signalled stop with the test already inactive saves the recording here.
            if (timedOut && IsInactive())
            {
                if (includeRecordingInTestResult && recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(true);
                }
            }
        }

        /// <summary>
        /// Parse messages from the module.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public override void ParseMessage(string[] fields)
        {
            // Fields are consumed in place: each handler advances i past its own payload, so a
            // handler that reads the wrong number of fields shifts every command after it. A
            // non-numeric field is skipped one at a time, and an unknown command number reads
            // nothing more.
            int i = 0;
            while (i < fields.Length)
            {
                // start and stop here will just set information, not updating the view; wait on "ready" to update view.
                if (short.TryParse(fields[i++], out short command))
                {
                    switch ((TestCommand)command)
                    {
                        case TestCommand.TestControlOverrideReady:
                            // Only the ready command carries the test definition. It subscribes
                            // handlers and swaps the recording datapoints, so a second ready
                            // message in the same payload would subscribe Module_DatapointReceived
                            // twice.
                            HandleStartTestCommand(fields, ref i);
                            break;
                        case TestCommand.TestControlUpdateSuccess:
                            HandleUpdateSuccessCommand();
                            break;
                        case TestCommand.TestControlUpdateFailure:
                            HandleUpdateFailureCommand(fields);
                            break;
                        case TestCommand.TestControlProcessID:
                            // The process id command carries one text field, which becomes the
                            // progress text directly.
                            ProgressText = fields[i++];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handle update success command.  For most tests will just complete, but for some tests the success
        /// message may be handled based off the nature of the test.
        /// </summary>
        private void HandleUpdateSuccessCommand()
        {
            // some tests don't have a status, including those, if status exists it will update the view.
            if (statusDatapoint == null)
            {
                switch (testId)
                {
                    case VariableArgumentTestId.FanOverride:
                        // With no status datapoint, each success reply flips the state. A missed
                        // or duplicated reply leaves the screen inverted.
                        fanOverrideTestActive = !fanOverrideTestActive;
                        string testStatus = fanOverrideTestActive ? PluginProperties.Resources.TestInProgress : PluginProperties.Resources.TestCompleted;
                        ProgressText = testDp.LongDescription + " " + testStatus;
                        UpdateFanOverrideView();
                        if (!fanOverrideTestActive)
                        {
                            testResultDescription += ProgressText + Environment.NewLine;
                        }

                        break;
                    case VariableArgumentTestId.IntakeAirHeaterOverride:
                        intakeAirTestIsActive = !intakeAirTestIsActive;
                        string intakeAirOverrideTestStatus = intakeAirTestIsActive ? PluginProperties.Resources.TestInProgress : PluginProperties.Resources.TestCompleted;
                        ProgressText = testDp.LongDescription + " " + intakeAirOverrideTestStatus;
                        UpdateIntakeAirOverrideView();
                        if (!intakeAirTestIsActive)
                        {
                            testResultDescription += ProgressText + Environment.NewLine;
                        }

                        break;
                    case VariableArgumentTestId.UpdateHlScaleValues:
                        // The first success marks the start and begins the countdown. The next
                        // success ends the run, and shows Aborted if Stop was pressed.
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

                        ProgressText = testStarted ? PluginProperties.Resources.TestInProgress : testStopped ? PluginProperties.Resources.TestAborted : PluginProperties.Resources.TestCompleted;
                        if (testStopped)
                        {
                            testResultDescription += ProgressText + Environment.NewLine;
                        }

                        break;
                    default:
                        ProgressText = PluginProperties.Resources.TestCompleted;
                        testResultDescription += ProgressText + Environment.NewLine;
                        StartTestEnabled = QuitTestEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the update failure command
        /// </summary>
        /// <param name="fields">Fields from the command.</param>
        private void HandleUpdateFailureCommand(string[] fields)
        {
            if (statusDatapoint == null)
            {
                if (testId == VariableArgumentTestId.FanOverride)
                {
                    fanOverrideTestActive = false;
                    UpdateFanOverrideView();
                    ProgressText = PluginProperties.Resources.FanOverrideTestFailed;
                }
                else if (testId == VariableArgumentTestId.IntakeAirHeaterOverride)
                {
                    // A failure still flips the state, on the premise that the requested change
                    // did not happen.
                    intakeAirTestIsActive = !intakeAirTestIsActive;
                    ProgressText = testDp.LongDescription + " " + PluginProperties.Resources.TestFailed;
                    UpdateIntakeAirOverrideView();
                }
                else
                {
                    // fields[1] is read by absolute position, not from the current parse index.
                    if (fields.Length >= 2)
                    {
                        ProgressText = fields[1];
                    }
                    else
                    {
                        ProgressText = testDp.LongDescription + " " + PluginProperties.Resources.TestFailed;
                    }
                }

                StartTestEnabled = QuitTestEnabled = true;
            }
            else if (testId == VariableArgumentTestId.StartStopPassThru && statusDatapoint.Value.ToLower().Equals(Base.Properties.Resources.InactiveLowerCase))
            {
                ProgressText = testDp.LongDescription + " " + PluginProperties.Resources.TestFailed;
            }

            // Only failure texts are added to the result. A module-supplied message without the
            // failure wording is dropped.
            if (ProgressText.ToLower().Contains(PluginProperties.Resources.TestFailed.ToLower()))
            {
                testResultDescription += ProgressText + Environment.NewLine;
            }
        }

        #region Nested Type -- TestIdThreadMap
        /// <summary>
        /// Pairs a test id with its fixed auto-shutdown time in seconds.
        /// </summary>
        internal struct TestIdThreadMap
        {
            public VariableArgumentTestId ID;
            public int ThreadRunningTime;
        }
        #endregion
    }
}
