/*
 * Drives the actuator-test screen. A start message from the host is parsed into a
 * DalnemexTestModel, which fills the actuator, command or numeric, and delay inputs. The Start/Stop
 * button then sends the test command through Module. Host replies arrive through ParseMessage and
 * datapoint updates through Module_DatapointReceived, and both move a shared testStatus that sets
 * ProgressText and decides which controls are enabled. A one-shot threading Timer, re-armed every
 * 250 ms, shows a delay countdown and then a test countdown or elapsed time, and sends the start
 * or stop command when a phase runs out. Each start, stop and status line is appended to
 * testResultsDescription, which OnQuit saves to vehicle history storage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Dalnemex.Entities;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Dalnemex.Model;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Helper;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Threading;
using Command = Dorvodor.Hds.Common.Entities.TestCommand;

namespace Dorvodor.Hds.Plugin.Dalnemex.ViewModel
{
    internal class SelectionViewModel : PluginViewModelBase
    {
        #region Private fields
        /// <summary>
        /// Read once when the view model is built, so changing the option later does not affect
        /// this screen.
        /// </summary>
        private readonly bool arePreconditionsDisabled = AdvancedOptions.ArePreconditionsDisabled;
        private string timeRemaining;
        private string timerHeader;
        private string actuatorHeader;
        private bool actuatorVisible;
        private bool actuatorEnabled;
        private EnumItem selectedActuator;
        private string delayValue;
        private string delayHeader;
        private string delayRange;
        private bool delayVisible;
        private bool delayEnabled;
        private string cycleHeader;
        private bool cycleVisible;
        private bool cycleEnabled;
        private string numericHeader;
        private string numericValue;
        private string numericRange;
        private bool numericEnabled;
        private EnumItem selectedCycle;
        /// <summary>
        /// True from the moment the start command is sent until Stop is pressed or a countdown runs
        /// out; datapoint updates and failure messages are ignored while it is false.
        /// </summary>
        private bool runningTest;
        /// <summary>
        /// True only during the pre-test delay phase, while the timer counts the delay down instead
        /// of the test time.
        /// </summary>
        private bool delayingTest;
        private DalnemexTestStatus testStatus;
        /// <summary>
        /// Reset by every StartTestTimer call, so after a delay the elapsed or remaining time is
        /// measured from the real test start.
        /// </summary>
        private DateTime testStartTime;
        /// <summary>
        /// A one-shot timer that UpdateTestTimer re-arms itself; null whenever no phase is being
        /// timed.
        /// </summary>
        private Timer testTimer;
        private DalnemexTestModel dalnemexTestData;
        private bool delayInRange;
        private bool numericInRange;
        /// <summary>
        /// Grows across every start and stop of this screen's session and is written into
        /// testResult only on quit.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created on the first start and reused for later runs, so one screen session yields one
        /// history entry.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion
        #region ctor
        public SelectionViewModel()
        {
            StartText = Base.Properties.Resources.Start;
            TimerHeader = Dalnemex.Properties.Resources.TimeRemainingColon;
            TimeRemaining = Dalnemex.Properties.Resources.ZeroTime;
            ActuatorVisible = true;
            ActuatorHeader = Dalnemex.Properties.Resources.ActuatorColon;
            CycleVisible = true;
            CycleHeader = Dalnemex.Properties.Resources.CommandColon;
            DelayVisible = true;
            DelayHeader = Dalnemex.Properties.Resources.DelayColon;
            // DelayValue and NumericValue are set here before dalnemexTestData exists, so their
            // setters clear DelayInRange, NumericInRange and StartTestEnabled; the lines that follow restore them.
            DelayValue = "0";
            DelayInRange = true;
            NumericValue = "0";
            NumericInRange = true;
            StartTestEnabled = true;

            dalnemexTestData = new DalnemexTestModel();
            ActuatorSelections = new ObservableCollection<EnumItem>();
            CycleSelections = new ObservableCollection<EnumItem>();
            testStatus = DalnemexTestStatus.None;

            // Only the designer reaches this block; it fills sample items so the layout has
            // content without a connected module.
            if (IsInDesignModeStatic)
            {
                DispatcherHelper.Initialize();

                ActuatorSelections = new ObservableCollection<EnumItem>()
                {
                    new EnumItem("1", "Actuator One"),
                    new EnumItem("2", "Actuator Two")
                };
                CycleSelections = new ObservableCollection<EnumItem>()
                {
                     new EnumItem("1", "Open"),
                    new EnumItem("2", "Close")
                };
                SelectedCycle = CycleSelections.FirstOrDefault();
                NumericHeader = "Numeric";
                NumericValue = "1000";
                NumericRange = "0 - 10 Seconds";
                DelayHeader = "Delay:";
                DelayValue = "100";
                DelayRange = "0 - 15 Seconds";
                ProgressText = "Something to show";
            }
        }
        #endregion

        #region Properties
        public string TimerHeader
        {
            get { return timerHeader; }
            set { Set(ref timerHeader, value); }
        }
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value); }
        }
        /// <summary>
        /// Gets or sets the actuator selections
        /// </summary>
        public ObservableCollection<EnumItem> ActuatorSelections { get; set; }
        public EnumItem SelectedActuator
        {
            get { return selectedActuator; }
            set
            {
                // The options are rebuilt only when Set reports a change. An Id that does not
                // parse as uint leaves the current cycle or numeric options as they are.
                if (Set(ref selectedActuator, value))
                {
                    if (uint.TryParse(value.Id, out uint selectedActuatorValue))
                    {
                        SetupActuatorOptions(selectedActuatorValue);
                    }
                }
            }
        }
        public ObservableCollection<EnumItem> CycleSelections { get; set; }
        public EnumItem SelectedCycle
        {
            get { return selectedCycle; }
            set { Set(ref selectedCycle, value); }
        }
        public string ActuatorHeader
        {
            get { return actuatorHeader; }
            set { Set(ref actuatorHeader, value); }
        }
        public bool ActuatorVisible
        {
            get { return actuatorVisible; }
            set { Set(ref actuatorVisible, value); }
        }
        public bool ActuatorEnabled
        {
            get { return actuatorEnabled; }
            set { Set(ref actuatorEnabled, value); }
        }
        public string CycleHeader
        {
            get { return cycleHeader; }
            set { Set(ref cycleHeader, value); }
        }
        public bool CycleVisible
        {
            get { return cycleVisible; }
            set { Set(ref cycleVisible, value); }
        }
        public bool CycleEnabled
        {
            get { return cycleEnabled; }
            set { Set(ref cycleEnabled, value); }
        }
        public string DelayValue
        {
            get { return delayValue; }
            set
            {
                // The text is checked against DelaySetup on every change, and non-numeric text
                // counts as out of range. For a 0–15 range, "20" clears DelayInRange and disables Start,
                // while "7" re-enables Start only if the numeric input is also in range.
                if (Set(ref delayValue, value))
                {
                    bool isNumber = int.TryParse(delayValue, out int userInput);

                    if (dalnemexTestData != null && isNumber &&
                        userInput >= dalnemexTestData.DelaySetup.Minimum &&
                        userInput <= dalnemexTestData.DelaySetup.Maximum)
                    {
                        DelayInRange = true;
                        if (NumericInRange)
                        {
                            StartTestEnabled = true;
                        }
                    }
                    else
                    {
                        DelayInRange = false;
                        StartTestEnabled = false;
                    }
                }
            }
        }
        public string DelayHeader
        {
            get { return delayHeader; }
            set { Set(ref delayHeader, value); }
        }
        public string DelayRange
        {
            get { return delayRange; }
            set { Set(ref delayRange, value); }
        }
        public bool DelayVisible
        {
            get { return delayVisible; }
            set { Set(ref delayVisible, value); }
        }
        public bool DelayEnabled
        {
            get { return delayEnabled; }
            set { Set(ref delayEnabled, value); }
        }
        public bool DelayInRange
        {
            get { return delayInRange; }
            set { Set(ref delayInRange, value); }
        }
        public string NumericHeader
        {
            get { return numericHeader; }
            set { Set(ref numericHeader, value); }
        }
        public string NumericValue
        {
            get { return numericValue; }
            set
            {
                // The value is checked against the range of the currently selected datapoint,
                // taken from DalnemexTestModel. Start is enabled only when the delay input is in
                // range as well.
                if (Set(ref numericValue, value))
                {
                    bool isNumber = int.TryParse(numericValue, out int userInput);

                    if (dalnemexTestData != null)
                    {
                        var numericSelectionData = DalnemexTestModel.NumericValuePropertiesForDatapoint(dalnemexTestData.Selection);
                        if (isNumber && userInput >= numericSelectionData.Minimum && userInput <= numericSelectionData.Maximum)
                        {
                            NumericInRange = true;
                            if (DelayInRange)
                            {
                                StartTestEnabled = true;
                            }
                        }
                        else
                        {
                            NumericInRange = false;
                            StartTestEnabled = false;
                        }
                    }
                    else
                    {
                        // This branch runs when no test data exists yet, as during construction.
                        NumericInRange = false;
                        StartTestEnabled = false;
                    }
                }
            }
        }
        public string NumericRange
        {
            get { return numericRange; }
            set { Set(ref numericRange, value); }
        }
        public bool NumericInRange
        {
            get { return numericInRange; }
            set { Set(ref numericInRange, value); }
        }
        public bool NumericEnabled
        {
            get { return numericEnabled; }
            set { Set(ref numericEnabled, value); }
        }
        /// <summary>
        /// Drives whether UpdateTestTimer re-arms the timer: Delay, Standard and Alert keep it
        /// ticking, while None, Complete and Failure let it lapse.
        /// </summary>
        private bool IsTestStatusOfRunningType
        {
            get
            {
                return testStatus == DalnemexTestStatus.Delay || testStatus == DalnemexTestStatus.Standard || testStatus == DalnemexTestStatus.Alert;
            }
        }
        #endregion
        #region Parse Message Methods
        /// <summary>
        /// Parses messages received from the ViewModel
        /// </summary>
        /// <param name="fields">
        /// Messages are formatted as TestCommandString§Data§{BusName} Datapoint name§
        /// Send Start Test: 201§{dalnemexTestData.StartTestCommand}§{selectedDelayTime}§{runUID}§ {Datapoint1 name}.{Message}§{Datapoint2 name}.{Message}§ {enumeration value}.{Value name}
        /// Received Start Test Success: 206§{dalnemexTestData.StartTestCommand}§{runUID}§success description
        /// Received Start Test Failure:217§{dalnemexTestData.StartTestCommand}§{runUID}§failure description
        /// </param>
        public override void ParseMessage(string[] fields)
        {
            // The code field is consumed here, so handlers that take index continue from the
            // second field.
            int index = 0;

            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            // The first field must be numeric for int.Parse. Codes other than the three handled
            // here are ignored.
            switch (int.Parse(fields[index++]))
            {
                case (int)Command.StartTest:
                    HandleStartTestCommand(ref index, fields);
                    break;
                case (int)Command.UpdateSucceeded:
                    HandleUpdateSuccessCommand(fields);
                    break;
                case (int)Command.UpdateFailed:
                    HandleUpdateFailureCommand(ref index, fields);
                    break;
                default:
                    break;
            }
        }

        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            // A model already made in the constructor is reused, and the new start message is
            // parsed into it.
            if (dalnemexTestData == null)
            {
                dalnemexTestData = new DalnemexTestModel();
            }

            dalnemexTestData.ParseFromStartMessage(Module, fields);

            // These resets come before the setups fill in defaults. Set only reacts when the text
            // changes, so a value that is already "0" is not rechecked here.
            DelayValue = "0";
            NumericValue = "0";
            SetupDelayOptions();
            SetupActuators();
            // Enables the visible inputs and shows the prompt that matches them. This runs after
            // SetupActuators, so ActuatorVisible already reflects whether any actuators exist.
            UpdateView(true, true);
            // Preconditions are handed to the shared precondition view only when the option does
            // not disable them and the step defines at least one.
            if (!arePreconditionsDisabled && dalnemexTestData.Step.PreconditionValues.Count > 0)
            {
                SetupPreconditionService();
            }
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
        }

        /// <summary>
        /// Replaces the selection datapoint with the one for vdsid. An enumerated datapoint fills
        /// the command list and selects its first entry. Otherwise the numeric input takes the
        /// datapoint's label and default, and its range text, such as "0 - 10 Seconds".
        /// </summary>
        private void SetupActuatorOptions(uint vdsid)
        {
            dalnemexTestData.Selection = Module.CreateDatapoint(vdsid);
            dalnemexTestData.Selection.UpdateEnumerations();
            if (dalnemexTestData.IsSelectionEnumerated)
            {
                CycleVisible = true;
                CycleEnabled = true;
                CycleSelections.Clear();
                foreach (var enumeration in dalnemexTestData.Selection.Enumerations)
                {
                    // The enumeration id is stored as integer text so OnStart can parse it back
                    // into SelectionData.
                    var enumItem = new EnumItem(((int)enumeration.Id).ToString(), enumeration.Description);
                    CycleSelections.Add(enumItem);
                }
                SelectedCycle = CycleSelections.FirstOrDefault();
            }
            else
            {
                CycleVisible = false;
                CycleEnabled = false;
                var numericData = DalnemexTestModel.NumericValuePropertiesForDatapoint(dalnemexTestData.Selection);

                NumericHeader = numericData.Label;
                // Assigning the default runs the NumericValue setter, which checks it against the
                // new range and updates StartTestEnabled.
                NumericValue = numericData.Default.ToString();
                NumericRange = string.Format("{0} - {1} {2}", numericData.Minimum, numericData.Maximum, numericData.Units);
            }
        }
        private void SetupDelayOptions()
        {
            if (dalnemexTestData.NeedsDelay)
            {
                // When the delay range collapses to one value, minimum equal to maximum, the delay
                // input is hidden because there is nothing to choose.
                DelayVisible = dalnemexTestData.DelaySetup.Minimum < dalnemexTestData.DelaySetup.Maximum;
                if (DelayVisible)
                {
                    DelayHeader = dalnemexTestData.DelaySetup.Label;
                    // Assigning the default runs the DelayValue setter, which revalidates it
                    // against DelaySetup.
                    DelayValue = dalnemexTestData.DelaySetup.Default.ToString();
                    DelayRange = string.Format("{0} - {1} {2}", dalnemexTestData.DelaySetup.Minimum, dalnemexTestData.DelaySetup.Maximum, dalnemexTestData.DelaySetup.Units);
                    ProgressText = Dalnemex.Properties.Resources.SelectActuatorToTest;
                }
            }
        }
        private void SetupActuators()
        {
            // if no actuators, do not display the selection
            if (dalnemexTestData.Selections.Count == 0)
            {
                ActuatorVisible = false;
            }
            else
            {
                ActuatorHeader = Dalnemex.Properties.Resources.ActuatorColon;

                foreach (IXvdsDatapoint datapoint in dalnemexTestData.Selections)
                {
                    datapoint.UpdateDescriptions();
                    var item = new EnumItem(datapoint.Id.ToString(), datapoint.LongDescription);
                    ActuatorSelections.Add(item);
                }

                // Selecting the first actuator runs the SelectedActuator setter, which builds the
                // command or numeric options for it.
                SelectedActuator = ActuatorSelections.FirstOrDefault();
            }
        }
        /// <summary>
        /// value enables or disables only the inputs that are visible, and the numeric input takes
        /// the command list's place when that list is hidden. updateStatus also picks the prompt
        /// from the visible inputs, preferring delay, then actuator, then command alone.
        /// </summary>
        private void UpdateView(bool value, bool updateStatus)
        {
            if (ActuatorVisible)
            {
                ActuatorEnabled = value;
            }
            if (CycleVisible)
            {
                CycleEnabled = value;
            }
            else
            {
                NumericEnabled = value;
            }
            if (DelayVisible)
            {
                DelayEnabled = value;
            }
            if (updateStatus)
            {
                if (DelayVisible)
                {
                    ProgressText = Dalnemex.Properties.Resources.SelectActuatorDutyDelay;
                }
                else if (ActuatorVisible)
                {
                    ProgressText = Dalnemex.Properties.Resources.SelectActuatorDuty;
                }
                else
                {
                    ProgressText = Dalnemex.Properties.Resources.SelectDuty;
                }
            }
        }

        private void SetupPreconditionService()
        {
            // Nothing happens when no shared precondition view is present.
            if (Base.PluginBase.PreconditionViewModel != null)
            {
                Base.PluginBase.PreconditionViewModel.Preconditions = new ObservableCollection<ConditionalValueModel>(dalnemexTestData.Step.PreconditionValues);
            }
        }
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only updates for the step's own datapoint count, and only after the start command
            // has gone out.
            if (e.Datapoint.Id == dalnemexTestData.Step.Datapoint.Id &&
                runningTest)
            {
                dalnemexTestData.Step.Update();

                switch (dalnemexTestData.Step.Status)
                {
                    // A completed step re-enables the inputs and disables Start, leaving the
                    // outcome shown until the inputs change or a new start message arrives.
                    case StepStatus.Complete:
                        ChangeTestStatusAndUpdateView(DalnemexTestStatus.Complete);
                        StartText = Base.Properties.Resources.Start;
                        StartTestEnabled = false;
                        UpdateView(true, false);
                        break;
                    case StepStatus.Failure:
                        // The host is told of the failure only when the test was in its running
                        // phase, not while delaying or on alert.
                        if (testStatus == DalnemexTestStatus.Standard)
                        {
                            Module.SendMessageResponse(0, string.Format("{0:d}§", Command.UpdateFailed));
                        }
                        ChangeTestStatusAndUpdateView(DalnemexTestStatus.Failure);
                        StartText = Base.Properties.Resources.Start;
                        StartTestEnabled = false;
                        UpdateView(true, false);
                        break;
                    // An alert changes only the status text; inputs stay locked and the timer
                    // keeps ticking because Alert counts as running.
                    case StepStatus.Alert:
                        ChangeTestStatusAndUpdateView(DalnemexTestStatus.Alert);
                        break;
                    default:
                        // do nothing
                        break;
                }
            }
        }

        private void HandleUpdateSuccessCommand(string[] fields)
        {
            // Here we handle the cases where a test either failed to start or we could have started
            // the minimum of messages Ecom requires from us to be able to continue with the HDS VIS.
            StartTestEnabled = true;

            if (runningTest)
            {
                // second parameter contains the information
                if (fields.Length > 3)
                {
                    // The fourth field is read as the command being acknowledged. Only an
                    // acknowledged StartTest starts the test timer and the Standard status; other
                    // acknowledgements only record the current ProgressText.
                    int.TryParse(fields[3], out int originalCommand);
                    if (originalCommand == (int)Command.StartTest)
                    {
                        StartTestTimer();
                        ChangeTestStatusAndUpdateView(DalnemexTestStatus.Standard);
                    }
                }
                testResultsDescription = testResultsDescription + ProgressText + Environment.NewLine;
            }
        }
        private void HandleUpdateFailureCommand(ref int index, string[] fields)
        {
            // here we handle messages where something caused the test to fail
            if (runningTest)
            {
                // Two fields after the code are skipped, and the fourth field is taken as the
                // host's failure text. Its line breaks are flattened to spaces, so
                // "Valve\r\nstuck" becomes "Valve stuck".
                index += 2;
                // on failures, the EComm sends additional parameters that should be displayed to the user
                string extraInfo = fields[index++].Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", " ");
                dalnemexTestData.Step.Status = StepStatus.Failure;
                // The failure is echoed back to the host only if the test had reached its running
                // phase.
                if (testStatus == DalnemexTestStatus.Standard)
                {
                    string response = $"{Command.UpdateFailed:d}";
                    Module.SendMessageResponse(0, response);
                }
                ChangeTestStatusAndUpdateView(DalnemexTestStatus.Failure, extraInfo);
                testResultsDescription = testResultsDescription + ProgressText + Environment.NewLine;
                StartText = Base.Properties.Resources.Start;
                UpdateView(true, false);
            }
        }
        #endregion
        #region Methods
        protected override void OnStart()
        {
            // The button text holds the toggle state: "Start" begins a run and anything else is
            // treated as a stop request.
            if (StartText == Base.Properties.Resources.Start)
            {
                StartText = Base.Properties.Resources.Stop;
                // DelayValue and NumericValue must be numeric here, since int.Parse is used rather
                // than TryParse.
                dalnemexTestData.SelectedDelayTime = int.Parse(DelayValue);
                if (SelectedActuator != null)
                {
                    dalnemexTestData.Selection = Module.CreateDatapoint(uint.Parse(SelectedActuator.Id));
                }
                // With a command list shown, the data is the selected enumeration id, or 0 when
                // none is selected; otherwise it is the typed number. For example, selecting id
                // "2" gives 2, and typing "1000" gives 1000.
                dalnemexTestData.SelectionData = CycleVisible ? SelectedCycle == null ? 0 : int.Parse(SelectedCycle.Id) : int.Parse(NumericValue);
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(dalnemexTestData.MainTestDatapoint.LongDescription, null);
                }
                testResultsDescription = testResultsDescription + Environment.NewLine + Base.Properties.Resources.TestStarted + Environment.NewLine;
                // Records the chosen actuator, command or value, delay and current prompt before
                // the run begins.
                CaptureTestResultDescription();
                // if selection is enumerated, selection data is the enum id
                // otherwise, it is the value the user has selected
                HandleStartInteraction();
            }
            else
            {
                // Stop action requested
                runningTest = false;
                // The timer is stopped before the status is reset, so a pending tick does not
                // re-arm it after the stop.
                StopTestTimer();
                Thread.Sleep(500);
                StartText = Base.Properties.Resources.Start;
                dalnemexTestData.Started = false;
                // Setting the step back to Pending and the status to None leaves the model ready
                // for the next Start.
                dalnemexTestData.Step.Status = StepStatus.Pending;
                testStatus = DalnemexTestStatus.None;
                delayingTest = false;
                testResultsDescription = testResultsDescription + Base.Properties.Resources.TestStopped + " " + Environment.NewLine;
                // Inputs are unlocked and the selection prompt is restored. No stop command is
                // sent to the host on this path.
                UpdateView(true, true);
            }
        }
        protected override void OnQuit()
        {
            // History is written only if Start was pressed at least once, since testResult is
            // created only in OnStart.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                // The storage comes from the service locator at quit time, so it must be
                // registered before the screen is closed.
                IVehicleHistoryStorage storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }
            StopTestTimer();
            Module.DatapointReceived -= Module_DatapointReceived;
            base.OnQuit();
        }
        /// <summary>
        /// Sets the step to Start, shows any warning once, locks the inputs and sets up the timer
        /// display. With no delay, the start command is sent at once; with a delay, only the delay
        /// timer runs and the command is sent when it reaches zero.
        /// </summary>
        private void HandleStartInteraction()
        {
            testStatus = DalnemexTestStatus.None;
            dalnemexTestData.Step.Status = StepStatus.Start;

            // show test warning text if any
            if (!dalnemexTestData.Started &&
                !string.IsNullOrEmpty(dalnemexTestData.WarningText) &&
                !string.IsNullOrEmpty(dalnemexTestData.WarningText.Trim()))
            {
                // The warning appears only on the first start of this model and only when it is
                // not blank after trimming.
                Messenger.Default.Send(new DialogMessage(dalnemexTestData.WarningText, null)
                {
                    Icon = MessageBoxImage.Asterisk,
                    Caption = Properties.Resources.Information
                });
            }

            dalnemexTestData.Started = true;
            delayingTest = dalnemexTestData.SelectedDelayTime > 0;
            if (delayingTest)
            {
                ChangeTestStatusAndUpdateView(DalnemexTestStatus.Delay);
            }
            else
            {
                ChangeTestStatusAndUpdateView(DalnemexTestStatus.Standard);
            }
            
            UpdateView(false, false);
            SetTimerDisplay();
            // short test - the actuator already responded so we can issue our command again, instead of waiting for a response.
            if (!delayingTest)
            {
                SendStartTestCommand();
            }
            else
            {
                StartTestTimer();
            }
        }
        private void SetTimerDisplay()
        {
            // The header shows the delay label while delaying, otherwise the countdown or elapsed
            // label according to IsCountDown.
            TimerHeader = delayingTest ? Dalnemex.Properties.Resources.DelayTime : (dalnemexTestData.IsCountDown ? Dalnemex.Properties.Resources.TimeRemainingColon : Dalnemex.Properties.Resources.TimeSpentColon);
            TimeRemaining = Dalnemex.Properties.Resources.ZeroTime;
        }
        private void StartTestTimer()
        {
            // initialize time
            testStartTime = DateTime.Now;

            // create test timer if it does not exist
            if (testTimer == null)
            {
                // The timer fires once after 250 ms with no period; UpdateTestTimer decides
                // whether to schedule the next tick.
                testTimer = new Timer(UpdateTestTimer, null, 250, Timeout.Infinite);
            }
            else
            {
                testTimer.Change(250, Timeout.Infinite);
            }
        }
        private void StopTestTimer()
        {
            if (testTimer != null)
            {
                // The timer is disarmed first, then the wait gives a callback already in progress
                // time to finish before the timer is disposed.
                testTimer.Change(Timeout.Infinite, Timeout.Infinite);
                Thread.Sleep(500);
                testTimer.Dispose();
                testTimer = null;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread every 250 ms while re-armed, and picks one of three
        /// displays. Elapsed time shows minutes including hours, so 1 h 2 min 5 s reads "62:05".
        /// The delay phase counts SelectedDelayTime down, and countdown tests count CountDownTime
        /// down.
        /// </summary>
        private void UpdateTestTimer(Object argument)
        {
            string timeValue = string.Empty;
            bool resetTimer = true;
            TimeSpan testTimeSpent = DateTime.Now - testStartTime;
            if (!dalnemexTestData.IsCountDown && !delayingTest)
            {
                timeValue = string.Format("{0:00}:{1:00}", testTimeSpent.Hours * 60 + testTimeSpent.Minutes, testTimeSpent.Seconds);
                UpdateTimerDisplay(Dalnemex.Properties.Resources.TimeSpentColon, timeValue);

            }
            else if (delayingTest)
            {
                TimeSpan delayTime = TimeSpan.FromSeconds(dalnemexTestData.SelectedDelayTime);
                // With a 10-second delay and 3.4 s elapsed, 6.6 s remain, which displays as
                // "00:06".
                TimeSpan timeRemainingBeforeDelayHitsZero = TimeSpan.FromTicks(delayTime.Ticks - testTimeSpent.Ticks);
                timeValue = TestTimerDelayTestHandler(timeRemainingBeforeDelayHitsZero, ref resetTimer);
                // An empty value means the delay has just ended; the handler has already shown the
                // test header with zero time, so this display is skipped.
                if (timeValue != string.Empty)
                {
                    UpdateTimerDisplay(string.Format("{0}:", Dalnemex.Properties.Resources.DelayTime), timeValue);
                }
            }
            else
            {
                timeValue = TestTimerCountdownHandler(testTimeSpent, ref resetTimer);
                UpdateTimerDisplay(Dalnemex.Properties.Resources.TimeRemainingColon, timeValue);
            }
            // The next tick is scheduled only if no handler ended the phase, the status still
            // counts as running, and the timer has not been stopped meanwhile.
            if (resetTimer && IsTestStatusOfRunningType && testTimer != null)
            {
                testTimer.Change(250, Timeout.Infinite);
            }
        }

        /// <summary>
        /// While time remains, this returns the mm:ss text. Once the delay reaches zero, it sends
        /// the start command, leaves delay mode and stops re-arming; the next StartTestTimer call
        /// comes from the host's success reply.
        /// </summary>
        private string TestTimerDelayTestHandler(TimeSpan remainingDelayTime, ref bool resetTimer)
        {
            string value = string.Empty;
            if (remainingDelayTime.TotalSeconds > 0)
            {
                value = string.Format("{0:00}:{1:00}", remainingDelayTime.Hours * 60 + remainingDelayTime.Minutes, remainingDelayTime.Seconds);
            }
            else
            {
                // now we can start the test
                SendStartTestCommand();
                resetTimer = false;
                delayingTest = false;
                UpdateTimerDisplay((dalnemexTestData.IsCountDown ? Dalnemex.Properties.Resources.TimeRemainingColon : Dalnemex.Properties.Resources.TimeSpentColon), Dalnemex.Properties.Resources.ZeroTime);
            }
            return value;
        }
        private string TestTimerCountdownHandler(TimeSpan testTimeSpent, ref bool resetTimer)
        {
            string value = string.Empty;
            // countdown until the end of the test regardless if the actuator says it's done or not
            TimeSpan timeRemainingBeforeTestHitsZero = TimeSpan.FromTicks(dalnemexTestData.CountDownTime.Ticks - testTimeSpent.Ticks);
            // The test ends when this reaches zero even if the actuator has not reported
            // completion, because the countdown alone drives the stop.
            if (timeRemainingBeforeTestHitsZero.Ticks > 0)
            {
                value = string.Format("{0:00}:{1:00}", timeRemainingBeforeTestHitsZero.Hours * 60 + timeRemainingBeforeTestHitsZero.Minutes, timeRemainingBeforeTestHitsZero.Seconds);
            }
            else
            {
                TimeRemaining = Properties.Resources.ZeroTime;
                // Sends the stop command to the host, ends the run so the button starts again, then
                // marks the test complete and unlocks the inputs with the selection prompt.
                StopTest();
                runningTest = false;
                StartText = Base.Properties.Resources.Start;
                ChangeTestStatusAndUpdateView(DalnemexTestStatus.Complete);
                UpdateView(true, true);
                resetTimer = false;
            }
            return value;
        }
        private void UpdateTimerDisplay(string header, string value)
        {
            TimerHeader = header;
            TimeRemaining = value;
        }
        /// <summary>
        /// runningTest is set before sending, so replies and datapoint updates that arrive right
        /// after are not ignored.
        /// </summary>
        private void SendStartTestCommand()
        {
            runningTest = true;
            Module.SendMessageResponse(0, dalnemexTestData.StartTestCommand);
            ChangeTestStatusAndUpdateView(DalnemexTestStatus.Standard);
        }
        private void ChangeTestStatusAndUpdateView(DalnemexTestStatus value)
        {
            ChangeTestStatusAndUpdateView(value, string.Empty);
        }
        /// <summary>
        /// A failure shows the host's text when given, or the generic failure label otherwise.
        /// Every other status shows its own label.
        /// </summary>
        private void ChangeTestStatusAndUpdateView(DalnemexTestStatus status, string extraInfo)
        {
            testStatus = status;
            if (status == DalnemexTestStatus.Failure)
            {
                if (extraInfo == string.Empty)
                {
                    extraInfo = GetStatusLabelString(status);
                }
                UpdateStatus(status, extraInfo);
            }
            else
            {
                UpdateStatus(testStatus, GetStatusLabelString(testStatus));
            }
        }

        private string GetStatusLabelString(DalnemexTestStatus testStatus)
        {
            switch (testStatus)
            {
                case DalnemexTestStatus.Complete:
                    return Dalnemex.Properties.Resources.TestComplete;
                case DalnemexTestStatus.Failure:
                    return Base.Properties.Resources.TestFailed;
                case DalnemexTestStatus.Alert:
                    return Dalnemex.Properties.Resources.Alert;
                case DalnemexTestStatus.None:
                    return Base.Properties.Resources.TestInProgress;
                case DalnemexTestStatus.Delay:
                    return Dalnemex.Properties.Resources.Delaying;
                default:
                    // Standard has no case of its own and ends here, showing the running label.
                    return Dalnemex.Properties.Resources.TestIsRunning ?? string.Empty;
            }
        }
        /// <summary>
        /// Every status change also enables Quit, so the user can leave in any state once a test
        /// has moved.
        /// </summary>
        private void UpdateStatus(DalnemexTestStatus status, string labelText)
        {
            testStatus = status;
            ValidateControlsBasedOnStatusType(testStatus, labelText);
            QuitTestEnabled = true;
        }
        /// <summary>
        /// On failure, a prompt that is a running, complete, alert or delaying label, or that ends
        /// with the press-start text, is replaced by the failure text. Any other text keeps its
        /// content and gains the failure on a new line, unless it already contains it, so distinct
        /// failure messages build up.
        /// </summary>
        private void ValidateControlsBasedOnStatusType(DalnemexTestStatus status, string labelText)
        {
            if (status == DalnemexTestStatus.Failure)
            {
                var labelString = ProgressText;
                if (labelString.Equals(Dalnemex.Properties.Resources.TestIsRunning) ||
                    labelString.Equals(Dalnemex.Properties.Resources.TestComplete) ||
                    labelString.Equals(Dalnemex.Properties.Resources.Alert) ||
                    labelString.Equals(Dalnemex.Properties.Resources.Delaying) ||
                    labelString.EndsWith(Base.Properties.Resources.PressStartToBegin))
                {
                    ProgressText = labelText;
                }
                else if (!labelString.Contains(labelText))
                {
                    ProgressText = ProgressText + "\r\n" + labelText;
                }
            }
            else
            {
                ProgressText = labelText;
            }
        }
        private void CaptureTestResultDescription()
        {
            // testResult is created in OnStart just before this call, so the selections are always
            // recorded there.
            if (testResult != null)
            {
                if (ActuatorVisible)
                {
                    // Each line is written as header, space, chosen text, so the saved record
                    // reads like the screen, such as "Actuator: Actuator One".
                    testResultsDescription = testResultsDescription + ActuatorHeader + " " + SelectedActuator.Value + Environment.NewLine;
                }
                if (CycleVisible)
                {
                    testResultsDescription = testResultsDescription + CycleHeader + " " + SelectedCycle?.Value + Environment.NewLine;
                }
                else
                {
                    testResultsDescription = testResultsDescription + NumericHeader + " " + NumericValue + Environment.NewLine;
                }
                testResultsDescription = testResultsDescription + DelayHeader + " " + DelayValue + Environment.NewLine;
                testResultsDescription = testResultsDescription + ProgressText + " " + Environment.NewLine;
            }
        }
        /// <summary>
        /// Used only when a countdown test runs out, telling the host to end the actuator test.
        /// </summary>
        private void StopTest()
        {
            Module.SendMessageResponse(0, string.Format("{0:d}§", Command.StopTest));
        }
        #endregion

    }
}
