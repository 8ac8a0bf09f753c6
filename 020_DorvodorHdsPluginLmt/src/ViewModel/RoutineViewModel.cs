/*
 * Drives a routine test screen for a vehicle module. A StartSpecialTest message supplies the
 * datapoint, a flag word, an associated category and an optional enumeration list, and
 * HandleStartSpecialTestMessage uses them to pick procedural, enumeration or numeric mode. User
 * commands become TestCommand strings sent through Module.SendMessageResponse, and UpdateSuccess
 * or UpdateFailure replies then set the buttons and ProgressText. Where a status datapoint exists,
 * worker threads poll it after start and stop, and DatapointReceived events refresh it between
 * runs. Outcomes build up in testResultsDescription, which Cleanup writes to vehicle history,
 * while calibration changes are stored on each successful update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using Ext = Dorvodor.Hds.Plugin.Base.Properties.Resources;
using Resources = Dorvodor.Hds.Plugin.Lmt.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
    /// <summary>
    /// Commands and handlers here read Datapoint, testStatusDp and the mode flags, and all of these
    /// are set while handling the StartSpecialTest message, so that message must be parsed before
    /// the screen is used.
    /// </summary>
    public class RoutineViewModel : PluginViewModelBase
    {
        /// <summary>
        /// One-decimal tick values for the plus and minus buttons, built in ascending order from
        /// the lower limit by SetupNumericTicks. While the list is empty, both buttons do nothing.
        /// </summary>
        private readonly List<string> numericTicks = new List<string>();

        /// <summary>
        /// One-second timer shown for regeneration and DEF pump override runs. It stays disabled
        /// until UpdateTimer(true), and because no synchronizing object is set, its Elapsed handler
        /// runs off the UI thread.
        /// </summary>
        private readonly System.Timers.Timer timer;
        /// <summary>
        /// Datapoint whose text value reports the routine's state. Null means there is no status to
        /// watch, which changes the flow in OnStart, OnStop and HandleUpdateSuccess.
        /// </summary>
        private IXvdsDatapoint testStatusDp;

        private DatapointModel testDatapointModel;
        private EnumItem selectedEnum;
        private bool testAborted;
        private bool routineStoppable;
        private bool isFordType2Routine;
        private bool isCalibrationMode;
        private bool threadActive;
        private bool routineHaveResult;
        private string enteredValue;
        private string secondaryStartText;
        /// <summary>
        /// The flag word shifted right by 8, so it holds the flag bits and any higher bits. It is
        /// compared against specific values to select special handling.
        /// </summary>
        private int testIDMSB = 0;
        private bool abortTestVisible;
        private bool numericTestRunning;
        private bool proceduralTestRan;
        private bool isProceduralEnumeration;
        /// <summary>
        /// Index into numericTicks last chosen by the plus or minus button.
        /// </summary>
        private int lastSelectedTick;
        /// <summary>
        /// Caption of the toggle button last pressed. In toggle mode it is used as the new value in
        /// history entries.
        /// </summary>
        private string selectedToggle;
        private string upperLimitValue;
        private string lowerLimitValue;
        /// <summary>
        /// Lines describing the session's outcomes. Cleanup writes them to the test result and then
        /// clears them.
        /// </summary>
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        private VehicleHistoryChangeParameter changeParameter;
        /// <summary>
        /// Defaults to true. A RunUntilStopped entry in the datapoint's reference text can override
        /// it, which changes the progress message for stoppable routines that have no status
        /// datapoint.
        /// </summary>
        private bool runUntilStopped = true;
        /// <summary>
        /// Seconds shown on the timer. It counts up from 0, or down from 390 for a countdown.
        /// </summary>
        private int elapsedDPFTime = 0;
        private bool timerVisible;
        private bool timerStarted;
        private string timerValue = string.Empty;
        private bool isCountDownTimer = false;
        private bool isRegenTest = false;
        private bool isDEFPumpOverrideTest = false;
        private bool isFordDpfRegenTest = false;
        /// <summary>
        /// Status datapoint name taken from a StatusDp entry in the reference text. Null means the
        /// status datapoint is found by its description instead.
        /// </summary>
        private string statusDpName;

        #region Constructor

        /// <summary>
        /// Creates an empty enumeration list and a disabled one-second timer. The design-time
        /// branch only fills in values so the designer shows the numeric, enumeration and timer
        /// parts.
        /// </summary>
        public RoutineViewModel()
        {
            Enumerations = new ObservableCollection<EnumItem>();

            StartText = Ext.Start;

            timer = new System.Timers.Timer(1000)
            {
                AutoReset = true,
                Enabled = false,
            };
            timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);

            if (IsInDesignModeStatic)
            {
                // Designer support.
                IsNumericMode = true;
                IsEnumerationMode = true;

                TimerValue = "00:00:00";
                TimerVisible = true;
            }
        }

        #endregion

        #region Public Properties

        public ObservableCollection<EnumItem> Enumerations { get; set; }

        /// <summary>
        /// Setting the module raises the toggle-related notifications, because
        /// IsEnumerationToggleMode reads the module's application name.
        /// </summary>
        public override IXvdsModule Module
        {
            get { return base.Module; }
            set
            {
                base.Module = value;
                RaiseToggleVisibilityChanged();
            }
        }

        public EnumItem SelectedEnumeration
        {
            get { return selectedEnum; }
            set { Set(ref selectedEnum, value); }
        }

        public DatapointModel TestDatapointModel
        {
            get { return testDatapointModel; }
            set { Set(ref testDatapointModel, value); }
       }

        public string MinimumValue { get; set; }

        public string MaximumValue { get; set; }

        public string Units { get; set; }

        /// <summary>
        /// Derived from Units and raises no notification of its own, so callers raise it by hand
        /// after changing Units.
        /// </summary>
        public bool UnitsNotEmpty
        {
            get { return !string.IsNullOrEmpty(Units); }
        }

        public string TimerValue
        {
            get { return timerValue; }
            set { Set(ref timerValue, value); }
        }

        public bool TimerVisible
        {
            get { return timerVisible; }
            set { Set(ref timerVisible, value); }
        }

        /// <summary>
        /// Plain property with no change notification. HandleStartSpecialTestMessage raises
        /// PropertyChanged for it explicitly after setting it.
        /// </summary>
        public bool PlusMinusButtonsVisible { get; set; }

        /// <summary>
        /// True only when a module is set, there are exactly two enumeration items, neither item's
        /// value equals the Toggle resource, and the application is neither DodgeAppText nor one
        /// whose name contains FordText. In that case each item gets its own start button. Example:
        /// two items Off and On in another application give true, while three items give false.
        /// </summary>
        public bool IsEnumerationToggleMode
        {
            get
            {
                var appname = Module?.ApplicationName;
                return appname != null &&
                    Enumerations.Count == 2 &&
                    !Enumerations.Any(en => en.Value == Resources.Toggle) &&
                    appname != Ext.DodgeAppText &&
                    !appname.Contains(Ext.FordText);
            }
        }

        /// <summary>
        /// The mode flags are plain auto-properties, so whoever sets them must raise
        /// PropertyChanged by name, as HandleStartSpecialTestMessage does.
        /// </summary>
        public bool IsEnumerationMode { get; set; }

        public bool IsNumericMode { get; set; }

        public bool IsProceduralMode { get; set; }

        public bool IsInCalibrationsTab { get; set; }

        public string DefaultEnumeration { get; set; }

        public string CalibrationName { get; set; }

        public double WindowMinWidth { get; set; }

        public string EnteredValue
        {
            get { return enteredValue; }
            set { Set(ref enteredValue, value); }
        }

        /// <summary>
        /// Skips unchanged values, so SecondaryStartVisible, which depends on this property, is
        /// only raised again on a real change.
        /// </summary>
        public override bool StartTestVisible
        {
            get { return base.StartTestVisible; }
            set
            {
                if (base.StartTestVisible == value)
                {
                    return;
                }

                base.StartTestVisible = value;
                RaisePropertyChanged("SecondaryStartVisible");
            }
        }

        /// <summary>
        /// Showing Abort hides both Start and Stop, so only Abort is offered while a type-2 routine
        /// (isFordType2Routine) runs. Hiding Abort does not bring them back; callers set
        /// StartTestVisible themselves.
        /// </summary>
        public bool AbortTestVisible
        {
            get { return abortTestVisible; }
            set
            {
                if (Set(ref abortTestVisible, value) && value)
                {
                    StartTestVisible = StopTestVisible = false;
                }
            }
        }

        /// <summary>
        /// The second start button shows only in toggle mode and only while the main start button
        /// is visible.
        /// </summary>
        public bool SecondaryStartVisible
        {
            get { return IsEnumerationToggleMode && StartTestVisible; }
        }

        public string SecondaryStartText
        {
            get { return secondaryStartText; }
            set { Set(ref secondaryStartText, value); }
        }

        #endregion

        #region Command Properties

        private ICommand secondaryStartCommand;
        /// <summary>
        /// Sends a start command with the second enumeration item and is enabled while the test
        /// accepts input. Like the other commands here, the RelayCommand is created on first access
        /// and then cached.
        /// </summary>
        public ICommand SecondaryStartCommand
        {
            get
            {
                return secondaryStartCommand ??
                    (secondaryStartCommand = new RelayCommand(OnSecondaryStart,
                                            () => TestAcceptingInput));
            }
        }

        private ICommand abortTestCommand;
        public ICommand AbortTestCommand
        {
            get
            {
                return abortTestCommand ??
                    (abortTestCommand = new RelayCommand(OnAbort,
                                            () => TestAcceptingInput));
            }
        }

        private ICommand quitTestCommand;
        /// <summary>
        /// Quit is blocked while the Abort button is shown, so a running type-2 routine must be
        /// aborted before the screen can be left.
        /// </summary>
        public override ICommand QuitTestCommand
        {
            get
            {
                return quitTestCommand ??
                    (quitTestCommand = new RelayCommand(OnQuit,
                                            () => TestAcceptingInput && !AbortTestVisible));
            }
        }

        private ICommand startEnumTestCommand;
        private ICommand startNumTestCommand;
        /// <summary>
        /// Returns a separate cached command per mode so that each has its own CanExecute rule.
        /// Enumeration mode needs a selected item, numeric mode needs a non-empty entry, and other
        /// modes fall back to the base command. The mode flags are set while handling the start
        /// message, so a command fetched before that would be the base one.
        /// </summary>
        public override ICommand StartTestCommand
        {
            get {
                if (IsEnumerationMode)
                {
                    return startEnumTestCommand ??
                        (startEnumTestCommand = new RelayCommand(OnStart,
                                                () => TestAcceptingInput && StartTestEnabled && SelectedEnumeration != null));
                }

                if (IsNumericMode)
                {
                    return startNumTestCommand ??
                        (startNumTestCommand = new RelayCommand(OnStart,
                                                () => TestAcceptingInput && StartTestEnabled && !string.IsNullOrEmpty(EnteredValue)));
                }

                return base.StartTestCommand;
            }
        }

        private ICommand incrementTickCommand;
        /// <summary>
        /// The plus and minus buttons step through numericTicks; if a numeric test is running, they
        /// resend the start with the new value straight away.
        /// </summary>
        public ICommand IncrementTickCommand
        {
            get
            {
                return incrementTickCommand ??
                    (incrementTickCommand = new RelayCommand(OnIncrementTick,
                                            () => TestAcceptingInput));
            }
        }

        private ICommand decrementTickCommand;
        public ICommand DecrementTickCommand
        {
            get
            {
                return decrementTickCommand ??
                    (decrementTickCommand = new RelayCommand(OnDecrementTick,
                                            () => TestAcceptingInput));
            }
        }

        #endregion

        #region ProcessingMessages

        /// <summary>
        /// fields[0] is the message number, parsed as a short. A non-numeric first field throws
        /// FormatException, and messages not listed in the switch are ignored.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            var tm = (TestMessage)short.Parse(fields[0]);
            switch (tm)
            {
                case TestMessage.StartSpecialTest:
                    HandleStartSpecialTestMessage(fields);
                    break;

                case TestMessage.UpdateSuccess:
                    HandleUpdateSuccess();
                    break;

                case TestMessage.UpdateFailure:
                    HandleUpdateFailure();
                    break;

                // Once the module has finished sending the enumeration list, its second field
                // becomes the progress text and a start command with no argument follows
                // immediately.
                case TestMessage.EnumerationListDone:
                    ProgressText = fields[1];
                    SendTestMessage(TestCommand.StartTest, null);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribes from datapoint events, then stores the test result only when a result
        /// object exists and some outcome text was gathered. Clearing the text afterwards stops a
        /// second Cleanup from storing it again.
        /// </summary>
        public override void Cleanup()
        {
            Module.DatapointReceived -= new DatapointReceivedEventHandler(Module_DatapointReceived);

            if (testResult != null && !string.IsNullOrEmpty(testResultsDescription))
            {
                testResult.ResultDescription = testResultsDescription;

                var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                vehicleHistoryStorage.AddTestResult(testResult);

                testResultsDescription = string.Empty;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Returns false and sends a dialog message when the entry is empty, whitespace,
        /// non-numeric or outside the limits. The range check runs only if both limits parse, so an
        /// unparsable limit skips it. Example: entry 55 with limits 0 and 50 shows the out-of-range
        /// dialog, while entry 55 with an empty maximum is accepted.
        /// </summary>
        private bool ValidateEntry(string entry, string minimum, string maximum)
        {
            double entered;
            double minVal;
            double maxVal;

            if (string.IsNullOrWhiteSpace(entry))
            {
                var dialogMsg = new DialogMessage(Ext.PleaseEnterValue, null);
                Messenger.Default.Send(dialogMsg);
                return false;
            }
            if (!double.TryParse(entry, out entered))
            {
                var dialogMsg = new DialogMessage(Ext.EnteredValueNotNumber, null);
                Messenger.Default.Send(dialogMsg);
                return false;
            }

            if (double.TryParse(minimum, out minVal) && double.TryParse(maximum, out maxVal))
            {
                if ((entered < minVal) || (entered > maxVal))
                {
                    var dialogMsg = new DialogMessage(Ext.EnteredValueOutOfRange, null);
                    Messenger.Default.Send(dialogMsg);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts the routine in the current mode. A failed numeric check clears the entry and
        /// sends nothing. Most routines update Stop and the run markers, send the start command
        /// and, when a status datapoint exists outside calibration mode, start a thread that waits
        /// for the active state. Type-2 routines instead show Abort and wait for the module's
        /// UpdateSuccess or UpdateFailure reply.
        /// </summary>
        protected override void OnStart()
        {
            if(IsNumericMode && !ValidateEntry(EnteredValue, MinimumValue, MaximumValue))
            {
                EnteredValue = string.Empty;
                return;
            }
            if (!isFordType2Routine)
            {
                if (IsNumericMode)
                {
                    // Stop is offered only for routines flagged stoppable (bit 0x100).
                    // numericTestRunning lets the plus and minus buttons resend the start while
                    // the routine runs.
                    if (routineStoppable)
                    {
                        StopTestVisible = true;
                    }
                    numericTestRunning = true;
                }
                if (IsProceduralMode)
                {
                    proceduralTestRan = true;
                    // Steps for the DodgeAppText application before sending. The fuel system runup
                    // test hides its preconditions. For the VGT self-calibration, if the status
                    // already contains complete, a key-cycle dialog is shown. The start is sent in
                    // every case afterwards.
                    if (Module.ApplicationName == Ext.DodgeAppText) {
                        if (Datapoint.LongDescription == Resources.FuelSystemRunupTest)
                        {
                            OnHidePreconditions();
                        }
                        else if (Datapoint.LongDescription.Equals(Resources.VGTActuatorSelfCalibration) && testStatusDp != null && testStatusDp.ValueWithUnit.Trim().ToLower().Contains("complete"))
                        {
                            var vehicleInMotionMessage = new DialogMessage(Resources.KeyCycleVGT, null);
                            Messenger.Default.Send(vehicleInMotionMessage);
                        }
                    }
                }
                SendStartMessage();
                // The wait runs on a separate thread because it sleeps for several seconds while
                // polling the status datapoint.
                if (!isCalibrationMode && testStatusDp != null)
                {
                    var t = new Thread(Thread_WaitForTestActive);
                    t.Start();
                }
            }
            else
            {
                ProgressText = Ext.TestInProgress;
                TestAcceptingInput = true;
                AbortTestVisible = true;

                SendStartMessage();
            }

            // Records the main button's caption as the chosen toggle value for later history
            // entries.
            if (IsEnumerationToggleMode)
            {
                selectedToggle = StartText;
            }
        }

        /// <summary>
        /// Asks the module to abort and blocks input until the UpdateSuccess or UpdateFailure reply
        /// arrives. That reply checks testAborted to decide whether to show the aborted message.
        /// </summary>
        protected void OnAbort()
        {
            Module.SetAbortFlag(true);

            TestAcceptingInput = false;
            testAborted = true;
        }

        /// <summary>
        /// Numeric routines get Start back at once. The particulate matter sensor regeneration
        /// under DodgeAppText is not stopped by a command; instead a dialog tells the user to press
        /// the brake. Other routines send StopTest and, when a status datapoint exists outside
        /// calibration mode, a thread waits for an inactive state. Every stop adds a completion
        /// line to the outcome text.
        /// </summary>
        protected override void OnStop()
        {
            if (IsNumericMode && !isFordType2Routine)
            {
                numericTestRunning = false;
                StartTestVisible = true;
            }
            
            if (IsProceduralMode && 
                Module.ApplicationName == Ext.DodgeAppText &&
                Datapoint.LongDescription == Resources.ParticulateMatterSensorRegeneration)
            {
                var brakeMessage = new DialogMessage(Resources.DepressBrakeToStop, null);
                Messenger.Default.Send(brakeMessage);
            }
            else
            {
                SendTestMessage(TestCommand.StopTest, null);
                if (!isCalibrationMode && testStatusDp != null)
                {
                    var t = new Thread(Thread_WaitForTestInactive);
                    t.Start();
                }
            }
            testResultsDescription += Ext.TestCompleted + Environment.NewLine;
        }

        /// <summary>
        /// An active DPF regeneration flagged by isFordDpfRegenTest is aborted rather than left.
        /// The method returns before base.OnQuit, so the window stays open until the abort reply
        /// arrives. In all other cases it records completion text, stops the timer and quits.
        /// </summary>
        protected override void OnQuit()
        {
            if (isFordDpfRegenTest && IsTestActive())
            {
                Module.SetAbortFlag(true);

                TestAcceptingInput = false;
                testAborted = true;
                return;
            }
            if (Module.ApplicationName == Ext.DodgeAppText &&
                Datapoint.LongDescription == Resources.ParticulateMatterSensorRegeneration) {
                var brakeMessage = new DialogMessage(Resources.DepressBrakeToStop, null);
                Messenger.Default.Send(brakeMessage);
            }
            // A visible Stop button means a run was still going, so it is recorded as completed.
            // Procedural runs also record the last progress text.
            if (StopTestVisible)
            {
                testResultsDescription += Ext.TestCompleted + Environment.NewLine;
            }
            if(IsProceduralMode && proceduralTestRan)
            {
                testResultsDescription += ProgressText + Environment.NewLine;
            }
            timer.Enabled = false;
            base.OnQuit();
        }

        /// <summary>
        /// After the base class fills the parameter list, picks the status datapoint from the
        /// associated category. It uses the StatusDp name when one was given, and otherwise the
        /// first datapoint whose long description contains the status text. A category id of 0
        /// leaves testStatusDp unset, and so does a DodgeAppText routine without the result flag
        /// (bit 0x200).
        /// </summary>
        protected override void PopulateAssociatedParameters(int associatedCatId)
        {
            base.PopulateAssociatedParameters(associatedCatId);
            if (associatedCatId == 0)
            {
                return;
            }

            if (Module.ApplicationName == Ext.DodgeAppText &&
                !routineHaveResult)
            {
                return;
            }

            var list = new List<IXvdsDatapoint>(Module.GetCategoryById(associatedCatId).GetDatapoints());
            if (statusDpName != null)
            {
                testStatusDp = list.FirstOrDefault(dp => dp.Name.Equals(statusDpName));
            }
            else
            {
                testStatusDp = list.FirstOrDefault(dp => dp.LongDescription.Contains(Ext.Status));
            }

            // The status datapoint is taken out of ParameterList.Datapoints; UpdateRoutineStatus
            // reports its value through ProgressText instead.
            if (testStatusDp != null)
            {
                ParameterList.Datapoints.Remove(new DatapointModel(testStatusDp));
            }
        }

        /// <summary>
        /// Sends StartTest with the second enumeration item's id, formatted as the command number,
        /// §, the id and a trailing §, without going through SendTestMessage. It then does the same
        /// wait and toggle recording as OnStart, with no mode checks or validation.
        /// </summary>
        private void OnSecondaryStart()
        {
            Module.SendMessageResponse((short)TestMessage.SendTestCommand, string.Format("{0:d}§{1}§", TestCommand.StartTest, Enumerations[1].Id));
            if (!isCalibrationMode && testStatusDp != null)
            {
                var t = new Thread(Thread_WaitForTestActive);
                t.Start();
            }

            if (IsEnumerationToggleMode)
            {
                selectedToggle = SecondaryStartText;
            }
        }

        /// <summary>
        /// Moves to the first tick strictly greater than the current entry, or to the last tick if
        /// none is greater; a non-numeric entry selects the first tick. Example: with ticks 0.0,
        /// 10.0 and 20.0, entry 10 gives 20.0, entry 25 stays at 20.0, and entry abc gives 0.0.
        /// </summary>
        private void OnIncrementTick()
        {
            if(numericTicks.Count == 0)
            {
                return;
            }

            double currentValue;
            if (double.TryParse(EnteredValue, out currentValue))
            {
                for (int i = 0; i < numericTicks.Count; i++)
                {
                    if (currentValue < double.Parse(numericTicks[i]))
                    {
                        lastSelectedTick = i; 
                        break;
                    }
                    else if (i == numericTicks.Count - 1)
                    {
                        lastSelectedTick = numericTicks.Count - 1;
                    }
                }
            }
            else
            {
                lastSelectedTick = 0;
            }

            EnteredValue = numericTicks[lastSelectedTick];

            // While a numeric test runs, the new value is applied straight away by calling
            // OnStart, which validates it and sends another start.
            if (numericTestRunning)
            {
                if (routineStoppable)
                {
                    StopTestVisible = true;
                }
                OnStart();
            }
        }

        /// <summary>
        /// Moves to the tick just below the current entry. Starting at index 1, it finds the first
        /// tick that is at least the entry and picks the one before it; if the entry is above every
        /// tick, it picks the last tick. Example: with ticks 0.0, 10.0 and 20.0, entry 10 gives
        /// 0.0, entry 15 gives 10.0, and entry 25 gives 20.0.
        /// </summary>
        private void OnDecrementTick()
        {
            if (numericTicks.Count == 0)
            {
                return;
            }

            double currentValue;
            if (double.TryParse(EnteredValue, out currentValue))
            {
                for (int i = 1; i < numericTicks.Count; i++)
                {
                    if (currentValue <= double.Parse(numericTicks[i]))
                    {
                        lastSelectedTick = i - 1;
                        break;
                    }
                    else if (i == numericTicks.Count-1)
                    {
                        lastSelectedTick = numericTicks.Count-1;
                    }
                }
            }
            else
            {
                lastSelectedTick = 0;
            }

            EnteredValue = numericTicks[lastSelectedTick];

            if (numericTestRunning)
            {
                if (routineStoppable)
                {
                    StopTestVisible = true;
                }
                OnStart();
            }
        }
        
        /// <summary>
        /// Builds the tick list from the limits. By default the range is split into 10 ticks, or 11
        /// when the limits are exactly 0 and 100, so each step is 10. A Tick entry in the reference
        /// text replaces the step. Parse errors in the limits are swallowed, which leaves the
        /// earlier ticks in place and skips the initial step.
        /// </summary>
        private void SetupNumericTicks()
        {
            try
            {
                double startValue = double.Parse(lowerLimitValue);
                double endValue = double.Parse(upperLimitValue);
                numericTicks.Clear();
                int numTicks = 10;

                if (startValue == 0 && endValue == 100)
                {
                    numTicks = 11;
                }

                // Example: limits 0 and 50 with 10 ticks give a step of 50/9, about 5.56, so the
                // ticks read 0.0, 5.6, 11.1 and so on up to 50.0.
                double increment = (endValue - startValue) / (numTicks - 1);
                bool foundValue = false;

                Datapoint.UpdateAttributes(DatapointAttributes.ReferenceUrl);
                if (Datapoint != null)
                {
                    // Reference entries are separated by §, and each is split on =. Only a Tick
                    // key is used, and a later Tick entry replaces an earlier one. Its second
                    // semicolon-separated value is used only for English units when exactly two
                    // values are present.
                    foreach (string reference in Datapoint.ReferenceUrl.Split(new char[] { '§' }))
                    {
                        if (!string.IsNullOrEmpty(reference))
                        {
                            string[] parts = reference.Split(new char[] { '=' });
                            if (parts.Length >= 2 && parts[0] == "Tick")
                            {
                                string[] args = parts[1].Split(new char[] { ';' });
                                if (Module.UnitType == UnitType.English && args.Length == 2)
                                {
                                    foundValue = Double.TryParse(args[1], out increment);
                                }
                                else if (args.Length >= 1)
                                {
                                    foundValue = Double.TryParse(args[0], out increment);
                                }
                            }
                        }

                    }
                }
                // With an explicit step, ticks run from the lower limit for as long as they do not
                // exceed the upper limit, and then the upper limit itself is appended. Example:
                // limits 0 and 10 with step 3 give 0.0, 3.0, 6.0, 9.0 and 10.0.
                if (foundValue)
                {
                    double value = startValue;
                    while (value <= endValue)
                    {
                        numericTicks.Add(string.Format("{0:f1}", value));
                        value += increment;
                    }
                    if (value > endValue)
                    {
                        numericTicks.Add(string.Format("{0:f1}", endValue));
                    }
                    

                }
                else
                {
                    // Without an explicit step, exactly numTicks values are added, and any value
                    // that overshoots the upper limit through rounding is clamped to it.
                    double value = startValue;
                    for (int i = 0; i < numTicks; i++)
                    {
                        if (value > endValue)
                        {
                            value = endValue;
                        }

                        numericTicks.Add(string.Format("{0:f1}", value));
                        value += increment;
                    }
                }

                // Selects the first tick above the current entry, or the first tick when the entry
                // is empty, so the box starts with a value from the list.
                OnIncrementTick();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a worker thread after a start command. It disables input, waits one second, then
        /// polls the status every 250 ms for up to three seconds. If the routine is still not
        /// active, it shows the failure text for another second, so the total wait is about four to
        /// five seconds before UpdateRoutineStatus restores input.
        /// </summary>
        private void Thread_WaitForTestActive()
        {
            threadActive = true;

            // Making sure the datapoint status updates during the test.
            TestAcceptingInput = false;
            QuitTestEnabled = false;
            StartTestEnabled = false;

            ProgressText = Ext.RoutineStarting;
            Thread.Sleep(1000); // Allow 1 second for the ECU to react to the routine start.
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 3000)
            {
                if (IsTestActive()) break;
                Thread.Sleep(250);
            }

            // Checked again after the loop, because the loop can also end by timing out.
            if (!IsTestActive())
            {
                ProgressText = Ext.RoutineFailedStart;
                Thread.Sleep(1000); // Allow 1 second for the message to be seen.
            }

            UpdateRoutineStatus();

            threadActive = false;
        }

        /// <summary>
        /// Refreshes value and units, then matches the trimmed, lower-cased text against known
        /// finished or idle states; a null status datapoint returns false. A text listed neither
        /// here nor in IsTestActive, such as n/a, makes both methods return false.
        /// </summary>
        private bool IsTestInactive()
        {
            if (testStatusDp == null)
            {
                return false;
            }

            testStatusDp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            switch (testStatusDp.ValueWithUnit.Trim().ToLower())
            {
                case "none":
                case "not run":
                case "disable":
                case "aborted":
                case "suspend":
                case "not active":
                case "5 -standby":
                case "test abort":
                case "no eng rpm":
                case "inactive":
                case "complete":
                case "engrpm lo":
                case "test pass":
                case "test fail":
                case "not running":
                case "interrupted":
                case "not triggered":
                case "not requested":
                case "stationary regeneration not rq":
                case "test not run":
                case "stop measurement. test complete.":
                case "abort stop measurement":
                case "abort":
                case "test complete, the doser has begun purging.  please leave ignition in run position until purging is complete (30 seconds).":
                case "failed":
                case "passed":
                case "test completed - not all diagnostics reported":
                    return true;
                // For the VGT self-calibration under DodgeAppText, any status that contains
                // complete also counts as finished, not only the exact texts listed above.
                default:
                    if (Module.ApplicationName == Ext.DodgeAppText &&
                        Datapoint.LongDescription.Equals(Resources.VGTActuatorSelfCalibration) &&
                        testStatusDp.ValueWithUnit.Trim().ToLower().Contains("complete"))
                    {
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Same refresh and matching as IsTestInactive, but for running states; any status
        /// containing in progress also counts as active. Example: Regeneration In Process trims and
        /// lowers to regeneration in process, which returns true.
        /// </summary>
        private bool IsTestActive()
        {
            if (testStatusDp == null)
            {
                return false;
            }

            testStatusDp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            switch (testStatusDp.ValueWithUnit.Trim().ToLower())
            {
                case "initializing":
                case "test running":
                case "doser primed":
                case "dosing state":
                case "warmup":
                case "active":
                case "entering regeneration":
                case "regeneration in process":
                case "running":
                case "doser purging":
                case "initializing state":
                case "eng control state":
                case "wait for pressure":
                case "push dpf switch":
                case "test operation initiated":
                case "begin taking measurement":
                case "test run":
                case "run":
                    return true;
                default:
                    if (testStatusDp.ValueWithUnit.Trim().ToLower().Contains("in progress")) {
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Called once from HandleStartSpecialTestMessage when the routine window opens.
        /// </summary>
        private void UpdateRoutineStatusWhenEnteringTest()
        {
            if (testStatusDp != null)
            {
                testStatusDp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            }

            // The clauses are ordered so ValueWithUnit is only read when testStatusDp is not null.
            // The first clause catches a null status under DodgeAppText, and for other
            // applications the second clause stops early at its first && term.
            if ((Module.ApplicationName == Ext.DodgeAppText && testStatusDp == null) ||
                (Module.ApplicationName == Ext.DodgeAppText && testStatusDp.ValueWithUnit.Equals(Resources.NA)))
            {
                // UDS Routines get GUI as soon as test starts, with "N/A" status.
                // Avoid setting progress text to N/A.

                TestAcceptingInput = true;
                StartTestVisible = true;
                StartTestEnabled = true;
                QuitTestEnabled = true;
                if (IsProceduralMode)
                {
                    ProgressText = Ext.PressStartToBegin;
                }
                else
                {
                    ProgressText = Resources.TestStatusColon;
                }
            }
            else
            {
                UpdateRoutineStatus();
            }
        }

        /// <summary>
        /// Re-enables input and Quit, then shows the status text and sets Start and Stop from it. A
        /// missing status datapoint, or one reading the NA resource, leaves everything else
        /// unchanged. While the routine is active, Stop is shown and Start is enabled only for
        /// stoppable routines, or always for the particulate matter sensor regeneration. Otherwise
        /// Start is enabled only when the status is a known inactive state; in enumeration mode
        /// neither change happens until an item is selected.
        /// </summary>
        private void UpdateRoutineStatus()
        {
            TestAcceptingInput = true;
            QuitTestEnabled = true;

            if (testStatusDp == null || testStatusDp.ValueWithUnit.Equals(Resources.NA))
            {
                return;
            }

            var testResult = Ext.TestStatus + ": " + testStatusDp.ValueWithUnit;
            if (Module.ApplicationName == Ext.DodgeAppText &&
                Datapoint.LongDescription.Equals(Resources.DPFReplacement) &&
                testResult.Equals(Resources.Active))
            {
                testResult = Resources.Complete; //this status is set in ECU
            }

            // For regeneration and DEF pump override runs in procedural mode, the first active
            // status starts the on-screen timer once. It counts up for regeneration and down from
            // 6:30 for the DEF pump override.
            if (IsTestActive())
            {
                if (isRegenTest == true || isDEFPumpOverrideTest == true)
                {
                    if (!timerStarted && (IsProceduralMode == true))
                        {
                            ShowTimer(true, isDEFPumpOverrideTest);
                            UpdateTimer(true);
                            timerStarted = true;
                        }
                }
                StopTestVisible = true;
                if (!IsEnumerationMode || SelectedEnumeration != null)
                {
                    if(Module.ApplicationName == Ext.DodgeAppText &&
                        Datapoint.LongDescription.Equals(Resources.ParticulateMatterSensorRegeneration))
                    {
                        StartTestEnabled = true;
                    }else {
                        StartTestEnabled = routineStoppable;
                    }
                }
            }
            else
            {
                StartTestVisible = true;
                if (!IsEnumerationMode || SelectedEnumeration != null)
                {
                    StartTestEnabled = IsTestInactive();
                }
            }
            // The timer stops once the run is no longer active. For regeneration this happens at
            // once; for the DEF pump override it waits until the status text equals the Inactive
            // resource, ignoring case.
            if (timerStarted == true && IsProceduralMode == true)
            {
                if(!IsTestActive()) 
                {
                    if (isRegenTest == true || (isDEFPumpOverrideTest == true && string.Equals(testStatusDp?.ValueWithUnit?.Trim(), Resources.Inactive, StringComparison.OrdinalIgnoreCase)))
                    {
                        UpdateTimer(false);
                        timerStarted = false;
                    }
                }
            }

            ProgressText = testResult;
        }

        /// <summary>
        /// Picks the start argument by mode: the selected item's id, the typed value, or a default
        /// enumeration value when isProceduralEnumeration is set. Any other mode sends no argument.
        /// </summary>
        private void SendStartMessage()
        {
            if (IsEnumerationMode)
            {
                SendTestMessage(TestCommand.StartTest, SelectedEnumeration.Id.ToString());
            }
            else if (IsNumericMode)
            {
                SendTestMessage(TestCommand.StartTest, EnteredValue);
            }
            else if (isProceduralEnumeration)
            {
                SendTestMessage(TestCommand.StartTest, GetDefaultEnumArgument());
            }
            else
            {
                SendTestMessage(TestCommand.StartTest, null);
            }
        }

        /// <summary>
        /// Mirrors Thread_WaitForTestActive for a stop. It waits one second, polls every 250 ms for
        /// up to three seconds for an inactive state, then shows the failure message for a second
        /// if none appears. Unlike the start wait, it leaves the Start and Quit enabled flags as
        /// they are.
        /// </summary>
        private void Thread_WaitForTestInactive()
        {
            threadActive = true;

            // Disable Start/Abort button while we're waiting for the status.
            TestAcceptingInput = false;

            // Making sure the datapoint status updates during the test
            ProgressText = Ext.RoutineStopping;
            Thread.Sleep(1000); // Allow 1 second for the ECU to react to the stop command.
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 3000)
            {
                if (IsTestInactive()) break;
                Thread.Sleep(250);
            }

            if (!IsTestInactive())
            {
                ProgressText = Ext.RoutineFailedStop;
                Thread.Sleep(1000); // Allow 1 second for the message to be seen.
            }

            UpdateRoutineStatus();

            threadActive = false;
        }

        /// <summary>
        /// Handles status datapoint updates that arrive outside the wait threads. Type-2 routines
        /// are skipped because their results come through HandleUpdateSuccess.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // We have to check the threadActive flag, because if we don't,
            // this event handler gets called before GenericPlugin.OnTestMessageReceived
            // has a chance to update the the datapoint value and descriptions.
            if (testStatusDp != null && e.Datapoint.Id == testStatusDp.Id && !threadActive && !isFordType2Routine)
            {
                testStatusDp.UpdateAttributes(DatapointAttributes.Value);
                UpdateRoutineStatus();
            }

        }

        /// <summary>
        /// Builds the command payload as the command's numeric value, followed by § and the
        /// argument when one is given. Example: StartTest with argument 3 sends the StartTest
        /// number, §, then 3; with a null argument only the number is sent.
        /// </summary>
        private void SendTestMessage(TestCommand command, string arg)
        {
            var result = string.Format("{0:d}", command);
            if (arg != null)
            {
                result += string.Format("§{0}", arg);
            }
            Module.SendMessageResponse((short)TestMessage.SendTestCommand, result);
        }

        /// <summary>
        /// Sets up the whole routine from the start message, reading fields from index 2 in order:
        /// datapoint id, flag word, associated category id and, in enumeration mode, an item count
        /// followed by two fields per item. Example: a count of 2 followed by 0, Off, 1, On yields
        /// two items, with the first field of each pair going to the EnumItem's first argument. The
        /// flags and mode decide which fields remain to be read.
        /// </summary>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            int n = 2; // FORMAT: 201§command§datapoint§hexflags§categoryType§<list of enums>
            var udi = uint.Parse(subString[n++]);
            Datapoint = Module.CreateDatapoint(udi);
            Datapoint.UpdateAttributes(DatapointAttributes.Value);
            Datapoint.UpdateDescriptions();
            Datapoint.UpdateAttributes(DatapointAttributes.ReferenceUrl);
            
            // Reference text entries are §-separated key=value pairs. A RunUntilStopped value must
            // be valid bool text, or bool.Parse throws. StatusDp names the status datapoint that
            // PopulateAssociatedParameters looks up later.
            if (Datapoint.ReferenceUrl != null)
            {
                foreach (string reference in Datapoint.ReferenceUrl.Split(new char[] { '§' })) {
                    string[] parts = reference.Split(new char[] { '=' });
                        switch (parts[0])
                        {
                            case "RunUntilStopped":
                                if (parts.Length > 1)
                                {
                                    runUntilStopped = bool.Parse(parts[1]);
                                }
                            break;
                            case "StatusDp":
                                if (parts.Length > 1)
                                {
                                    statusDpName = parts[1];
                                }
                                break;
                        }
                }
            }

            // Flag bits are 0x100 stoppable, 0x200 has a result, 0x400 calibration mode and 0x800
            // type-2 routine, and the low four bits give the routine type. Example: 0x301 sets
            // stoppable and has-result, clears the other two, passes 1 as the routine type and
            // gives testIDMSB 3.
            var hex = int.Parse(subString[n++]);
            routineStoppable = (hex & 0x100) > 0;
            routineHaveResult = (hex & 0x200) > 0;
            isCalibrationMode = (hex & 0x400) > 0;
            isFordType2Routine = (hex & 0x800) > 0;
            testIDMSB = hex >> 8;

            // A flag word of exactly 0x211, in an application whose name contains FordText and for
            // the DPF regeneration routine, marks the test that OnQuit aborts instead of leaving.
            if (hex == 0x211 && Module.ApplicationName.Contains(Ext.FordText) && Datapoint.LongDescription == Resources.DpfRegeneration) {
                isFordDpfRegenTest = true;
            }

            //Check if this routine is a Ford or any other OEM that has calibrations
            if (Datapoint.GetContainerCategories(XvdsCategoryType.Programmable).Count() > 0)
            {
                IsInCalibrationsTab = true;
            }

            // Minimum window widths come from the shared plugin skin, and each cast expects the
            // key to hold a double.
            var dictionary = new ResourceDictionary { Source = new Uri("/Dorvodor.Hds.Common;component/Skins/PluginSkin.xaml", UriKind.RelativeOrAbsolute) };
            if (IsInCalibrationsTab)
            {
                WindowMinWidth = (double)dictionary["DefaultCalibrationViewMinWidth"];
                CalibrationName = Datapoint.LongDescription;
                RaisePropertyChanged("IsInCalibrationsTab");
                RaisePropertyChanged("CalibrationName");
            }
            else
            {
                WindowMinWidth = (double)dictionary["DefaultTestViewMinWidth"];
            }

            RaisePropertyChanged("WindowMinWidth");

            // Unknown routine types fall back to procedural mode. Numeric mode hides the plus and
            // minus buttons for the cruise control max, road speed max and idle shutdown timer
            // routines.
            switch ((RoutineTestType)(hex & 0xF))
            {
                case RoutineTestType.Procedural:
                    IsProceduralMode = true;
                    RaisePropertyChanged("IsProceduralMode");
                    break;
                case RoutineTestType.Enumeration:
                    IsEnumerationMode = true;
                    RaisePropertyChanged("IsEnumerationMode");
                    break;
                case RoutineTestType.Numeric:
                    IsNumericMode = true;
                    PlusMinusButtonsVisible = Datapoint.LongDescription.Equals(Resources.SetCruiseControlMax)
                        || Datapoint.LongDescription.Equals(Resources.SetRoadSpeedMax)
                        || Datapoint.LongDescription.Equals(Resources.IdleShutdownTimerAdjustment)
                        ? false : true;
                    RaisePropertyChanged("IsNumericMode");
                    RaisePropertyChanged("PlusMinusButtonsVisible");
                    break;
                default:
                    IsProceduralMode = true;
                    RaisePropertyChanged("IsProceduralMode");
                    break;
            }

            // A procedural routine whose datapoint matches the module's datapoint 0x4E20 is
            // handled as a regeneration test with a count-up timer. A testIDMSB of 0x43 marks the
            // DEF pump override, which uses a countdown.
            var udsDP = Module.GetDatapoint(0x4E20);
            if (udsDP != null && udsDP.Id == Datapoint.Id && IsProceduralMode == true)
            {
                isRegenTest = true;
            }
            if(testIDMSB == 0x43) 
            {
                isDEFPumpOverrideTest = true;
            }

            // True when the low nibble names the enumeration type while IsProceduralMode is also
            // true. In that case SendStartMessage sends a default enumeration value.
            isProceduralEnumeration = ((hex & 0xF) == (int)RoutineTestType.Enumeration && IsProceduralMode == true);
            // The associated category id is parsed here, before the enumeration count, to keep the
            // field index in step with the message format.
            PopulateAssociatedParameters(int.Parse(subString[n++]));

            if (IsEnumerationMode)
            {
                ProgressText = Ext.ClickItemAndStart;
                var numEnums = int.Parse(subString[n++]);
                var enumList = new List<EnumItem>();
                for (int i = 0; i < numEnums; i++)
                {
                    enumList.Add(new EnumItem(subString[n++], subString[n++]));
                }
                Enumerations = new ObservableCollection<EnumItem>(enumList);
                RaisePropertyChanged<ObservableCollection<EnumItem>>(() => Enumerations);

                // DefaultEnumeration selects an item by id. An id with no match leaves nothing
                // selected, which keeps the enumeration Start command disabled.
                if (DefaultEnumeration != null)
                {
                    SelectedEnumeration = Enumerations.FirstOrDefault(en => en.Id == DefaultEnumeration);
                }
                else
                {
                    SelectedEnumeration = Enumerations.FirstOrDefault();
                }
                RaisePropertyChanged<EnumItem>(() => SelectedEnumeration);

                // Tell the WPF commands to refresh (thus notifying WPF to refresh)
                // on the GUI thread.  This mostly affects the enabling of the Run button
                DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                // Raised after Enumerations is replaced, because toggle mode depends on the item
                // count.
                RaiseToggleVisibilityChanged();

                // In toggle mode, the two items' values become the captions of the main and second
                // start buttons.
                if (IsEnumerationToggleMode)
                {
                    if (IsInCalibrationsTab)
                    {
                        ProgressText = string.Empty;
                    }
                    StartText = Enumerations[0].Value;
                    SecondaryStartText = Enumerations[1].Value;
                }
            }
            else if (IsNumericMode)
            {
                ProgressText = Ext.EnterValueAndStart;
                // Fetches values in both unit systems so CreateSessionForVehicleHistory can record
                // the old value.
                Datapoint.UpdateAttributes(DatapointAttributes.EnglishValue | DatapointAttributes.EnglishUnits | DatapointAttributes.MetricValue | DatapointAttributes.MetricUnits | DatapointAttributes.Units);
               
                // The limits must be read before they are copied into MinimumValue and
                // MaximumValue and before the ticks are built from them.
                GetLimit();

                MinimumValue = lowerLimitValue;
                MaximumValue = upperLimitValue;
                Units = Datapoint.Units;
                RaisePropertyChanged<string>(() => MinimumValue);
                RaisePropertyChanged<string>(() => MaximumValue);
                RaisePropertyChanged<string>(() => Units);
                RaisePropertyChanged<bool>(() => UnitsNotEmpty);

                //OBD Plus Minus need to adjust the values based on ticks
                if (PlusMinusButtonsVisible == true) 
                {
                    SetupNumericTicks();
                }
            }
            else
            {
                ProgressText = Ext.PressStartToBegin;
            }

            // Calibration and type-2 routines skip the initial status check; their state comes
            // from UpdateSuccess and UpdateFailure replies.
            if (!isCalibrationMode && !isFordType2Routine)
            {
                UpdateRoutineStatusWhenEnteringTest();
            }

            // Removing the handler before adding it stops a repeated start message from
            // subscribing it twice.
            Module.DatapointReceived -= new DatapointReceivedEventHandler(Module_DatapointReceived);
            Module.DatapointReceived += new DatapointReceivedEventHandler(Module_DatapointReceived);

            CreateSessionForVehicleHistory();
        }

        /// <summary>
        /// Prepares the history record. In the calibrations tab it is a change parameter holding
        /// the old value, taken from both unit systems in numeric mode or from the raw value as the
        /// English value otherwise. Elsewhere it is a test result named after the datapoint, which
        /// Cleanup completes.
        /// </summary>
        private void CreateSessionForVehicleHistory()
        {
            if (testResult == null || changeParameter == null)
            {
                if (IsInCalibrationsTab)
                {
                    if (IsNumericMode)
                    {
                        changeParameter = new VehicleHistoryChangeParameter()
                        {
                            Description = Datapoint.LongDescription,
                            EnglishOldValue = Datapoint.EnglishValue,
                            EnglishUnits = Datapoint.EnglishUnits,
                            MetricOldValue = Datapoint.MetricValue,
                            MetricUnits = Datapoint.MetricUnits,
                        };
                    }
                    else
                    {
                        changeParameter = new VehicleHistoryChangeParameter()
                        {
                            Description = Datapoint.LongDescription,
                            EnglishOldValue = Datapoint.Value,
                        };
                    }
                }
                else
                {
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }
            }
        }

        /// <summary>
        /// Handles a success reply, checking branches in order: a pending abort, calibration mode,
        /// no status datapoint (non-type-2), then type-2. For stoppable routines with no status
        /// datapoint, a visible Start also brings up Stop with a progress text chosen by
        /// runUntilStopped. If only Stop is visible, Start is restored with the press-start text.
        /// Every path ends by recording the outcome for vehicle history.
        /// </summary>
        private void HandleUpdateSuccess()
        {
            TestAcceptingInput = true;
            QuitTestEnabled = true;

            if (testAborted && AbortTestVisible)
            {
                ProgressText = Ext.TestAborted;
                testAborted = false;
                AbortTestVisible = false;
                StartTestVisible = true;
                if (isFordType2Routine)
                {
                    StartTestEnabled = false;
                }
            }
            else if (isCalibrationMode)
            {
                AbortTestVisible = false;
                StartTestVisible = true;
                StartTestEnabled = true;
                GetTestCompletedMessage();
            }
            else if (testStatusDp == null && !isFordType2Routine)
            {
                StartTestEnabled = true;
                if (routineStoppable)
                {
                    if (StartTestVisible)
                    {
                        StopTestVisible = true;
                        if (runUntilStopped)
                        {
                            ProgressText = Resources.TestInitiatedRunUntilStopped;
                        }
                        else{
                            ProgressText = Ext.TestInProgress;
                        }
                        
                    }
                    else if (StopTestVisible)
                    {
                        StartTestVisible = true;
                        ProgressText = Ext.PressStartToBegin;
                    }
                }
                else
                {
                    GetTestCompletedMessage();
                }
            }
            else if (isFordType2Routine)
            {
                if (Module.ApplicationName.Contains(Ext.FordText))
                {
                    AbortTestVisible = false;
                    StartTestVisible = true;
                    StartTestEnabled = false;
                }
                if (testStatusDp != null)
                {
                    testStatusDp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                    var result = Ext.TestResult + ": " + testStatusDp.ValueWithUnit;
                    ProgressText = result;
                }
                else
                {
                    GetTestCompletedMessage();
                }
            }
            // A testIDMSB of 0x27 keeps Start disabled after any success, overriding the branches
            // above.
            if (testIDMSB == 0x27) {
                StartTestEnabled = false;
            }
            ProcessUpdateSuccessVehicleHistorySession();
        }

        /// <summary>
        /// In the calibrations tab, the new value is stored at once as a change parameter, taken
        /// from the toggle caption, the selected item or the refreshed datapoint values. Elsewhere
        /// a success line with the value is appended for Cleanup, and procedural runs add nothing
        /// here.
        /// </summary>
        private void ProcessUpdateSuccessVehicleHistorySession()
        {
            if (IsInCalibrationsTab)
            {
                if (IsEnumerationMode)
                {
                    Datapoint.UpdateAttributes(DatapointAttributes.Value);
                    changeParameter.EnglishNewValue = IsEnumerationToggleMode ? selectedToggle : SelectedEnumeration.Value;
                }
                else if (IsNumericMode)
                {
                    changeParameter.EnglishNewValue = Datapoint.EnglishValue;
                    changeParameter.MetricNewValue = Datapoint.MetricValue;
                }

                var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>();
                vehicleHistoryStorage.AddChangeParameter(changeParameter);
            }
            else
            {
                if (IsEnumerationMode)
                {
                    testResultsDescription += Resources.SuccessfulValueChange + " ";
                    testResultsDescription += IsEnumerationToggleMode ? selectedToggle : SelectedEnumeration.Value;
                    testResultsDescription += Environment.NewLine;
                }
                else if (IsNumericMode)
                {
                    testResultsDescription += Resources.SuccessfulValueChange + " " + EnteredValue;
                    testResultsDescription += Environment.NewLine;
                }
            }
        }

        /// <summary>
        /// Picks the completion text in priority order: testIDMSB 0x27, then the calibrations tab,
        /// then calibration mode or no status datapoint. In that third case, a visible Stop means
        /// the routine is still running.
        /// </summary>
        private void GetTestCompletedMessage()
        {
            string message;
            if (testIDMSB == 0x27)  {
                message = Ext.ChryslerResetDutyCycleMapsCompleteMsg;
            }
            else if (IsInCalibrationsTab)
            {
                message = Ext.CalibrationSuccessful;
            }
            else if (isCalibrationMode || testStatusDp == null)
            {
                message = StopTestVisible ? Ext.TestInProgress : Ext.TestCompleted;
            }
            else
            {
                message = Ext.TestCompleted;
            }
            ProgressText = message;
        }

        /// <summary>
        /// Handles a failure reply with the same abort check as HandleUpdateSuccess, then chooses
        /// the message for the calibrations tab, type-2, DodgeAppText and FordText enumeration
        /// cases. Under DodgeAppText the message is skipped while a wait thread runs, because that
        /// thread reports the outcome itself. Each failure appends a line naming the value that
        /// could not be set, or a plain failure line for other modes.
        /// </summary>
        private void HandleUpdateFailure()
        {
            TestAcceptingInput = true;
            QuitTestEnabled = true;

            if (testAborted && AbortTestVisible)
            {
                ProgressText = Ext.TestAborted;
                testAborted = false;
                AbortTestVisible = false;
                StartTestVisible = true;
                if (isFordType2Routine)
                {
                    StartTestEnabled = false;
                }
            }
            else if (IsInCalibrationsTab)
            {
                StartTestEnabled = true;
                ProgressText = Module.ApplicationName == Ext.DodgeAppText ? Ext.ConditionNotMet : Ext.CalibrationFailed;
            }
            else if (isFordType2Routine)
            {
                ProgressText = Ext.TestFailed;
                if (Module.ApplicationName.Contains(Ext.FordText))
                {
                    AbortTestVisible = false;
                    StartTestVisible = true;
                    StartTestEnabled = false;
                }
                else
                {
                    StartTestEnabled = true;
                }
            }
            else if (Module.ApplicationName == Ext.DodgeAppText)
            {
                if (!threadActive)
                {
                    StartTestEnabled = true;
                    ProgressText = Ext.ConditionNotMet;
                }
            }
            else if (IsEnumerationMode && Module.ApplicationName.Contains(Ext.FordText))
            {
                ProgressText = Ext.TestNotSupported;
            }
            else
            {
                ProgressText = Ext.TestFailed;
            }

            if (IsEnumerationMode)
            {
                testResultsDescription += Resources.FailureToSet + " ";
                testResultsDescription += IsEnumerationToggleMode ? selectedToggle : SelectedEnumeration.Value;
            }
            else if (IsNumericMode)
            {
                testResultsDescription += Resources.FailureToSet + " " + EnteredValue;
            }
            else
            {
                testResultsDescription += Ext.TestFailed;
            }
            testResultsDescription += Environment.NewLine;
        }

        /// <summary>
        /// Finds the first datapoint enumeration described as static regeneration, start or enable
        /// and returns its value as text; if none matches, it returns 0.
        /// </summary>
        private string GetDefaultEnumArgument()
        {
            var enumItem = Datapoint.Enumerations.FirstOrDefault(ee => 
                        ee.Description == Resources.StaticRegeneration ||
                        ee.Description == Ext.Start ||
                        ee.Description == Ext.Enable);
            if(enumItem == null)
            {
                return "0";
            }
            return enumItem.Value.ToString();
        }
        
        /// <summary>
        /// Under DodgeAppText, the road speed max and cruise control max routines take their limits
        /// from the values of datapoints 0x206 to 0x209. If either of the pair is missing, or for
        /// any other routine, the datapoint's own minimum and maximum are used.
        /// </summary>
        private void GetLimit()
        {
            IXvdsDatapoint upperLimit = null;
            IXvdsDatapoint lowerLimit = null;
            if(Module.ApplicationName == Ext.DodgeAppText)
            {
                if (Datapoint.LongDescription.Equals(Resources.SetRoadSpeedMax))
                {
                    upperLimit = Module.GetDatapoint(0x206);
                    lowerLimit = Module.GetDatapoint(0x207);
                }
                else if (Datapoint.LongDescription.Equals(Resources.SetCruiseControlMax))
                {
                    upperLimit = Module.GetDatapoint(0x208);
                    lowerLimit = Module.GetDatapoint(0x209);
                }
            }

            if (upperLimit != null && lowerLimit != null)
            {
                upperLimit.UpdateAttributes(DatapointAttributes.Value);
                lowerLimit.UpdateAttributes(DatapointAttributes.Value);
                upperLimitValue = upperLimit.Value;
                lowerLimitValue = lowerLimit.Value;
            }
            else
            {
                lowerLimitValue = Datapoint.MinimumValue;
                upperLimitValue = Datapoint.MaximumValue;
            }
        }

        /// <summary>
        /// Runs once a second on a timer thread. It counts down and stops at zero, or counts up,
        /// then shows the total as a TimeSpan. Example: 75 seconds shows 00:01:15.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if(isCountDownTimer == true)
            {
                elapsedDPFTime-- ;
                if(elapsedDPFTime <= 0)
                {
                    elapsedDPFTime = 0;
                }
            }
            else
            {
                elapsedDPFTime++;
            }
            var t = TimeSpan.FromSeconds(elapsedDPFTime);
            TimerValue = t.ToString();
        }
        /// <summary>
        /// Enables or stops the timer. On start it resets the display to 390 seconds (00:06:30) for
        /// a countdown, or to 0 otherwise, so ShowTimer must run first to set the direction.
        /// </summary>
        public  void UpdateTimer(bool startTimer) 
        {
            timer.Enabled = startTimer;
            if (startTimer == true)
            {
                if(isCountDownTimer == true)
                {
                    elapsedDPFTime = 390;
                    TimerValue = "00:06:30";
                }
                else
                {
                    elapsedDPFTime = 0;
                    TimerValue = "00:00:00";
                }
            }
        }
        /// <summary>
        /// Sets only visibility and direction; it does not start the timer.
        /// </summary>
        public void ShowTimer(bool showTimer, bool countDown) 
        {
            TimerVisible = showTimer;
            isCountDownTimer = countDown;
        }

        public void ClearProgressText() 
        {
            ProgressText = string.Empty;
        }

        /// <summary>
        /// Both properties are derived from other state, so they must be raised by hand whenever
        /// the module or the enumeration list changes.
        /// </summary>
        private void RaiseToggleVisibilityChanged()
        {
            RaisePropertyChanged("IsEnumerationToggleMode");
            RaisePropertyChanged("SecondaryStartVisible");
        }
    }
}
