/*
 * Runs one vehicle test, which may have several steps, from the vehicle's messages and the user's
 * Start/Stop presses. ParseMessage sends each message from the vehicle module to a handler by its
 * command number. The StartTest message loads dalnemexTestData, builds and subscribes the live
 * datapoint list, and sets up the inputs; after that, step-status datapoint changes drive the test
 * through UpdateTestStatusDatapoint. OnStart toggles between starting and stopping, with StartText
 * equal to BaseResources.Stop marking an active run. A one-shot System.Threading.Timer, re-armed
 * on each tick, shows the delay, elapsed or countdown time, and testResultsDescription collects
 * the text that OnQuit saves to vehicle history.
 */
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Helper;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Dalnemex.Entities;
using Dorvodor.Hds.Plugin.Dalnemex.Model;
using Dorvodor.Hds.Plugin.Dalnemex.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using CommonServiceLocator;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Dalnemex.ViewModel
{
    internal class SimpleTestViewModel : PluginViewModelBase
    {
        #region Fields 
        /// <summary>
        /// True from the moment a run with a delay above zero starts until the delay countdown
        /// reaches zero; while it is set, UpdateTestTimer shows the delay instead of the test time.
        /// </summary>
        private bool delayingTest;
        /// <summary>
        /// Set by SendStartTestCommand and cleared when the last step completes or the user presses
        /// Stop; a step is only advanced and chained to the next start command while it is true.
        /// </summary>
        private bool runningTest;
        private bool skipStandardTest;
        private bool skipStandardTestVisible;
        private string timeRemaining;
        private EnumItem selectedItem;
        private string numericValue;
        private bool numericVisible;
        private bool numericEnabled;
        private string numericHeader;
        private string numericRange;
        private bool skipStandardTestEnabled;
        private string timerHeader;
        private bool availableSelectionsVisible;
        private bool availablesEnabled;
        private string availabeHeader;
        private DalnemexTestModel dalnemexTestData;
        /// <summary>
        /// Set when the warning text begins with the TestIsManualEnd resource; it keeps the
        /// Start/Stop button enabled during and after the run so the user can end the test.
        /// </summary>
        private bool manuallyStopTest;
        private bool multipleStepTest;
        private IList<IXvdsDatapoint> datapointsFromInit;
        /// <summary>
        /// Holds every displayed datapoint from the last SubscribeAssociatedDPs call, including
        /// ones the module had already subscribed, so that UnsubscribeAssociatedDPs can release
        /// the same set.
        /// </summary>
        private IList<IXvdsDatapoint> subscriptionList;
        private DalnemexTestStatus testStatus;
        /// <summary>
        /// Reset each time the timer starts, so the delay phase and the acknowledged test phase are
        /// each measured from their own beginning.
        /// </summary>
        private DateTime testStartTime;
        private DateTime countDownTimeEnd;
        /// <summary>
        /// Null when no timer exists; StopTestTimer disposes it and sets it back to null, and the
        /// tick handler re-arms it only while it is not null.
        /// </summary>
        private Timer testTimer;
        private bool separatorVisible;
        private bool inRange;
        /// <summary>
        /// Grows by one line per event across all runs on this screen (start, status, failure text,
        /// stop) and becomes the saved result description when the screen is quit.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created at the first start only, so every later run on the same screen adds to one
        /// history entry.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Private Properties

        /// <summary>
        /// Whether preconditions are disabled through the advanced options
        /// </summary>
        private readonly bool arePreconditionsDisabled = AdvancedOptions.ArePreconditionsDisabled;

        /// <summary>
        /// Checks to see if the current status is of a type that indicates
        /// the test is running
        /// </summary>
        private bool IsTestStatusOfRunningType
        {
            get
            {
                // Delay, Standard and Alert count as running; UpdateTestTimer keeps re-arming the
                // timer only for these statuses, so Complete, Failure or None let the clock stop.
                return testStatus == DalnemexTestStatus.Delay ||
                       testStatus == DalnemexTestStatus.Standard ||
                       testStatus == DalnemexTestStatus.Alert;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Set this property to show or hide that area of the display
        /// </summary>
        public bool SeparatorVisible
        {
            get { return separatorVisible; }
            set { Set(ref separatorVisible, value, false,nameof(SeparatorVisible)); }
        }

        /// <summary>
        /// Set this property to enable or disable the Skip Standard Test Checkbox 
        /// </summary>
        public bool SkipStandardTest
        {
            get { return skipStandardTest; }
            set { Set(ref skipStandardTest, value, false, nameof(SkipStandardTest)); }
        }

        /// <summary>
        /// Set this property to show or hide the Skip Standard Bar
        /// </summary>
        public bool SkipStandardTestVisible
        {
            get { return skipStandardTestVisible; }
            set { Set(ref skipStandardTestVisible, value, false, nameof(SkipStandardTestVisible)); }
        }

        /// <summary>
        /// Set this property to allow or stop interaction with the Skip Standard Test Checkbox
        /// </summary>
        public bool SkipStandardTestEnabled
        {
            get { return skipStandardTestEnabled; }
            set { Set(ref skipStandardTestEnabled, value, false, nameof(SkipStandardTestEnabled)); }
        }

        /// <summary>
        /// Use this property to set the header for timer
        /// </summary>
        public string TimerHeader
        {
            get { return timerHeader; }
            set { Set(ref timerHeader, value, false, nameof(TimerHeader)); }
        }

        /// <summary>
        /// Set this property to update the time remaining label for the test
        /// </summary>
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value, false, nameof(TimeRemaining)); }
        }

        /// <summary>
        /// Add available selections from the Dalnemex Vehicle to use in the test
        /// </summary>
        public ObservableCollection<EnumItem> AvailableSelections { get; set; }

        /// <summary>
        /// The selected item of AvailableSelections
        /// </summary>
        public EnumItem SelectedItem
        {
            get { return selectedItem; }
            set { Set(ref selectedItem, value, false, nameof(SelectedItem)); }
        }

        /// <summary>
        /// Set this property to show or hide the Available Selections
        /// </summary>
        public bool AvailableSelectionsVisible
        {
            get { return availableSelectionsVisible; }
            set
            {
                // Set returns true only when the value changed, so the separator is recomputed
                // only then; it stays visible while either this list or the numeric field is
                // visible.
                if (Set(ref availableSelectionsVisible, value, false, nameof(AvailableSelectionsVisible)))
                {
                    if (!value && !NumericVisible)
                    {
                        SeparatorVisible = false;
                        return;
                    }
                    SeparatorVisible = true;
                }
            }
        }

        /// <summary>
        /// Set this property to enable or disable interaction with the Available Selections
        /// </summary>
        public bool AvailablesEnabled
        {
            get { return availablesEnabled; }
            set { Set(ref availablesEnabled, value, false, nameof(AvailablesEnabled)); }
        }

        /// <summary>
        /// Use this property to set the header for Available Selections
        /// </summary>
        public string AvailabeHeader
        {
            get { return availabeHeader; }
            set
            {
                Set(ref availabeHeader, value, false, nameof(AvailabeHeader));
            }
        }

        /// <summary>
        /// Set this property to update the numeric value for the test
        /// </summary>
        public string NumericValue
        {
            get { return numericValue; }
            set
            {
                // Each changed entry is checked against the delay limits, and the result drives
                // both the range indicator and whether Start can be pressed.
                if (Set(ref numericValue, value, false, nameof(NumericValue)))
                {
                    int getValue;
                    // A value that does not parse, such as empty text or "abc", is treated as 0
                    // and is in range only when the minimum is 0 or less.
                    int.TryParse(numericValue, out getValue);

                    // With a minimum of 0 and a maximum of 15, "10" enables Start, while "20" sets
                    // InRange false and disables Start until the value is fixed.
                    if (getValue >= dalnemexTestData.DelaySetup.Minimum && getValue <= dalnemexTestData.DelaySetup.Maximum)
                    {
                        InRange = true;
                        StartTestEnabled = true;
                        return;
                    }
                    InRange = false;
                    StartTestEnabled = false;
                }
            }
        }

        /// <summary>
        /// Set this property to show or hide the numeric field for the test
        /// </summary>
        public bool NumericVisible
        {
            get { return numericVisible; }
            set
            {
                // Mirrors the AvailableSelectionsVisible setter: the separator is hidden only when
                // both the numeric field and the selections are hidden.
                if (Set(ref numericVisible, value, false, nameof(NumericVisible)))
                {
                    if (!value && !AvailableSelectionsVisible)
                    {
                        SeparatorVisible = false;
                        return;
                    }
                    SeparatorVisible = true;
                }
            }
        }

        /// <summary>
        /// Set this property to enable or disable the numeric field for the test
        /// </summary>
        public bool NumericEnabled
        {
            get { return numericEnabled; }
            set { Set(ref numericEnabled, value, false, nameof(NumericEnabled)); }
        }

        /// <summary>
        /// Set this property to change the header of the numeric field
        /// </summary>
        public string NumericHeader
        {
            get { return numericHeader; }
            set { Set(ref numericHeader, value, false, nameof(NumericHeader)); }
        }

        /// <summary>
        /// Set this property for the range that the Numeric field can accept. 
        /// </summary>
        public string NumericRange
        {
            get { return numericRange; }
            set { Set(ref numericRange, value, false, nameof(NumericRange)); }
        }

        /// <summary>
        /// Sets/Gets whether the Numeric Field is in range or not
        /// </summary>
        public bool InRange
        {
            get { return inRange; }
            set { Set(ref inRange, value, false, nameof(InRange)); }
        }
        #endregion

        /// <summary>
        /// Starts in the idle state: button text Start and enabled, status None, all inputs
        /// enabled, and a zero clock.
        /// </summary>
        public SimpleTestViewModel()
        {
            // Must be created before any NumericValue assignment, because that setter reads
            // dalnemexTestData.DelaySetup; the design-time value below relies on this order.
            dalnemexTestData = new DalnemexTestModel();
            datapointsFromInit = new List<IXvdsDatapoint>();
            subscriptionList = new List<IXvdsDatapoint>();
            AvailableSelections = new ObservableCollection<EnumItem>();
            StartText = BaseResources.Start;
            StartTestEnabled = true;
            testStatus = DalnemexTestStatus.None;
            SkipStandardTestEnabled = true;
            AvailablesEnabled = true;
            NumericEnabled = true;
            TimerHeader = Resources.TimeRemainingColon;
            TimeRemaining = Resources.ZeroTime;
            // Fills sample values only for the visual designer; at run time these inputs are set
            // up by SetupInitialView from the vehicle's start message.
            if (IsInDesignModeStatic)
            {
                AvailableSelections = new ObservableCollection<EnumItem>
                {
                    new EnumItem("1", "First Selection"), new EnumItem("2", "Second Selection"),
                };
                SelectedItem = AvailableSelections.FirstOrDefault();
                SkipStandardTestVisible = true;
                NumericVisible = true;
                NumericHeader = Resources.NumericValueColon;
                NumericValue = "100";
                NumericRange = "0 - 15 Seconds";
                AvailableSelectionsVisible = true;
                AvailabeHeader = Resources.AvailableTestColon;
                ProgressText = "Just to show some text";
            }
        }

        #region DalnemexTestModuleProvider

        /// <summary>
        /// Handles all of the interactions that will occur between the viewModel and the available vehicle
        /// </summary>
        /// <param name="fields">The fields parsed from the message sent from the vehicle</param>
        public override void ParseMessage(string[] fields)
        {
            // After the command number is read, index points at fields[1]; the handlers work from
            // that position.
            var index = 0;
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }
            // Int32.Parse throws a FormatException if the first field is not a whole number.
            int command = Int32.Parse(fields[index++]);

            // A command number not listed here is ignored.
            switch (command)
            {
                case (int)TestCommand.StartTest:
                    HandleTestStartUp(fields, ref index);
                    break;
                case (int)TestCommand.UpdateTestSuccessful:
                    HandleUpdateSuccess(fields, index);
                    break;
                case (int)TestCommand.UpdateTestFailure:
                    HandleUpdateFailure(fields, ref index);
                    break;
            }
        }

        /// <summary>
        /// Runs when the vehicle announces a test. The order matters: the test model must be parsed
        /// before the datapoint list and the view can be built from its step, and the datapoint
        /// handler is attached last, after the subscriptions exist.
        /// </summary>
        private void HandleTestStartUp(string[] fields, ref int index)
        {
            if (dalnemexTestData == null)
            {
                dalnemexTestData = new DalnemexTestModel();
            }

            // Rebuilds the steps, selections, delay setup and warning text from the start message
            // fields.
            dalnemexTestData.ParseFromStartMessage(Module, fields);
            CreateDPListAndRedraw();
            SubscribeAssociatedDPs();

            // Only the start of the warning text is compared, so a warning that merely contains
            // the manual-end phrase later on does not count.
            if (!string.IsNullOrEmpty(dalnemexTestData.WarningText) &&
                dalnemexTestData.WarningText.StartsWith(Resources.TestIsManualEnd))
            {
                manuallyStopTest = true;
            }

            SetupInitialView();

            // Precondition values are handed to the shared precondition view only when the
            // advanced options allow it and the current step defines any.
            if (!arePreconditionsDisabled && dalnemexTestData.Step.PreconditionValues.Count > 0)
            {
                SetupPreconditionService();
            }

            // From here on, every received datapoint passes through Module_DatapointReceived,
            // which reacts only to the current step's status datapoint.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
        }

        /// <summary>
        /// Gathers datapointsFromInit and the current step's support datapoints, marks each as live
        /// with change events, and publishes them. DatapointsSubscribed accumulates them, and
        /// ParameterList is replaced so the readings grid shows only this step. It returns the
        /// number collected, and when that is zero ParameterList keeps its previous contents.
        /// </summary>
        private int CreateDPListAndRedraw()
        {
            #region Collect the list of datapoints
            //Create the list of datapoints currently being manipulated
            IList<IXvdsDatapoint> supportDatapointList = new List<IXvdsDatapoint>();

            foreach (IXvdsDatapoint datapoint in datapointsFromInit)
            {
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                supportDatapointList.Add(datapoint);
            }

            foreach (IXvdsDatapoint datapoint in dalnemexTestData.Step.SupportDatapoints)
            {
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                supportDatapointList.Add(datapoint);
            }

            #endregion

            // AllowZeroPolling is added in this second pass, on top of the Live and ChangeEvents
            // attributes set during collection.
            if (supportDatapointList.Count > 0)
            {
                #region Create the new list of parameters
                foreach (var datapoint in supportDatapointList)
                {
                    datapoint.UpdateDescriptions();
                    datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                }
                // A new DatapointModel wraps each datapoint, so the grid is rebuilt for each step
                // rather than updated in place.
                DatapointsSubscribed.AddRange(supportDatapointList);
                ParameterList.Datapoints = new ObservableCollection<DatapointModel>(
                                           supportDatapointList.Select(dp => new DatapointModel(dp)));

                #endregion
            }
            return supportDatapointList.Count;
        }

        /// <summary>
        /// Subscribes the displayed datapoints on the module, skipping those the module already
        /// has, and adds the step's status datapoint so that completion, failure and alert changes
        /// arrive.
        /// </summary>
        private void SubscribeAssociatedDPs()
        {
            List<IXvdsDatapoint> subscribeList = new List<IXvdsDatapoint>();
            // With an empty parameter list the method returns here, before the step's status
            // datapoint is considered, so nothing new is subscribed.
            if (ParameterList.Datapoints == null || ParameterList.Datapoints.Count == 0)
            {
                return;
            }
            subscriptionList = ParameterList.Datapoints.Select(item => item.Datapoint).ToList();

            // Except leaves out datapoints already in Module.SubscribedDatapoints, so only new
            // ones are sent in the request.
            subscriptionList.Except(Module.SubscribedDatapoints).ToList().ForEach(o =>
            {
                subscribeList.Add(o);
                o.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            });

            // Checks both the pending list and the module's list so that the status datapoint is
            // never requested twice, for example when it is also one of the support datapoints.
            if (!subscribeList.Contains(dalnemexTestData.Step.Datapoint) &&
                !Module.SubscribedDatapoints.Contains(dalnemexTestData.Step.Datapoint))
            {
                subscribeList.Add(dalnemexTestData.Step.Datapoint);
            }

            if (subscribeList.Count > 0)
            {
                // All new datapoints go to the module in one call, and the call is skipped
                // entirely when nothing is new.
                Module.SubscribeDatapoints(subscribeList);
            }
        }

        /// <summary>
        /// Releases what SubscribeAssociatedDPs recorded. Callers pass true when moving to another
        /// step, so the old step's status datapoint stops raising events for a step that is no
        /// longer current.
        /// </summary>
        private void UnsubscribeAssociatedDPs(bool includeStepDatapoint)
        {
            if (subscriptionList != null && subscriptionList.Count > 0)
            {
                Module.UnsubscribeDatapoints(subscriptionList);
                // Clearing the list makes a second call release nothing more.
                subscriptionList.Clear();
            }

            // The step datapoint is released only if the module still holds it, which avoids
            // sending an unsubscribe request for a datapoint that is not subscribed.
            if (includeStepDatapoint && Module.SubscribedDatapoints.Contains(dalnemexTestData.Step.Datapoint))
            {
                Module.UnsubscribeDatapoints(new List<IXvdsDatapoint> { dalnemexTestData.Step.Datapoint });
            }
        }

        /// <summary>
        /// Sets up the inputs from the parsed test: a selection list when the test offers choices,
        /// a numeric delay field when a delay is needed, and the skip-standard option for tests
        /// with more than one step. ProgressText tells the user which of these to set before
        /// pressing Start.
        /// </summary>
        private void SetupInitialView()
        {
            bool showSelections = dalnemexTestData.Selections.Count > 0 &&
                                  dalnemexTestData.Selection != null;
            bool showDelay = dalnemexTestData.NeedsDelay;
            multipleStepTest = dalnemexTestData.MoreStepsLeft;

            ProgressText = ((dalnemexTestData.Selections.Count > 1 ? Resources.SelectTestNotes : string.Empty) + " " +
                            (dalnemexTestData.NeedsDelay ? Resources.SelectDelayNotes : string.Empty) + " " +
                            (dalnemexTestData.MoreStepsLeft ? Resources.SkipStandardTestNote : string.Empty));

            // With nothing to choose, the prompt is simply to press Start; with only further
            // steps, the skip-standard note is added. Any other case joins the notes for each
            // input that is shown, separated by spaces.
            if (!showSelections && !showDelay && !multipleStepTest)
            {
                ProgressText = BaseResources.PressStartToBegin;
            }
            else if (!showSelections && !showDelay && multipleStepTest)
            {
                ProgressText = BaseResources.PressStartToBegin + " " + Resources.SkipStandardTestNote;
            }
            else
            {
                ProgressText = ((showSelections ? Resources.SelectTestNotes : string.Empty) + " " +
                                (showDelay ? Resources.SelectDelayNotes : string.Empty) + " " +
                                (multipleStepTest ? Resources.SkipStandardTestNote : string.Empty));
            }

            // Each enumeration of the selection datapoint becomes an EnumItem whose value is its
            // numeric id, and the first one is selected by default.
            if (showSelections && dalnemexTestData.Selection != null)
            {
                AvailableSelectionsVisible = true;
                IXvdsDatapoint selections = dalnemexTestData.Selection;
                selections.UpdateEnumerations();
                foreach (var item in selections.Enumerations)
                {
                    EnumItem enumItem = new EnumItem(item.Id.ToString(), item.Description);
                    AvailableSelections.Add(enumItem);
                }
                SelectedItem = AvailableSelections.FirstOrDefault();
                // The header depends on the text of the first item: if it ends with the
                // TestLowerCase resource the list is headed as tests, otherwise as commands.
                if (AvailableSelections.First().Value.EndsWith(Resources.TestLowerCase))
                {
                    AvailabeHeader = Resources.AvailableTestColon;
                }
                else
                {
                    AvailabeHeader = Resources.CommandColon;
                }
            }
            if (showDelay)
            {
                // The numeric field is shown only when the range is real: a minimum equal to the
                // maximum, such as 5 to 5, leaves it hidden, and the delay then stays whatever
                // NumericValue already holds.
                NumericVisible = dalnemexTestData.DelaySetup.Minimum < dalnemexTestData.DelaySetup.Maximum;
                if (NumericVisible)
                {
                    // Adds a trailing colon only when the label lacks one, so "Delay" and "Delay:"
                    // both show as "Delay:".
                    NumericHeader = dalnemexTestData.DelaySetup.Label.EndsWith(":") ? dalnemexTestData.DelaySetup.Label : dalnemexTestData.DelaySetup.Label + ":";
                    NumericValue = dalnemexTestData.DelaySetup.Default.ToString();
                    // A minimum of 0, a maximum of 15 and units of "Seconds" give "0 - 15
                    // Seconds".
                    NumericRange = string.Format("{0} - {1} {2}", dalnemexTestData.DelaySetup.Minimum, dalnemexTestData.DelaySetup.Maximum, dalnemexTestData.DelaySetup.Units);
                }

            }
            // The skip-standard checkbox is only ever shown here, never hidden, so it stays
            // visible after a later step.
            if (multipleStepTest)
            {
                SkipStandardTestVisible = multipleStepTest;
            }
        }

        #region Precondition Service Method
        /// <summary>
        /// Replaces the precondition list with a new collection for the current step; if no
        /// precondition view exists, nothing happens.
        /// </summary>
        private void SetupPreconditionService()
        {
            if (PluginBase.PreconditionViewModel != null)
            {
                PluginBase.PreconditionViewModel.Preconditions =
                    new ObservableCollection<ConditionalValueModel>(dalnemexTestData.Step.PreconditionValues);
            }
        }
        #endregion

        #endregion

        #region Event Handlers
        /// <summary>
        /// Every received datapoint is set back to live with change events before the step check,
        /// so later changes keep arriving.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            e.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);

            // Only ids are compared, so a different object instance for the same status datapoint
            // still counts.
            if (e.Datapoint.Id == dalnemexTestData.Step.Datapoint.Id)
            {
                UpdateTestStatusDatapoint(e.Datapoint);
            }
        }

        #endregion

        /// <summary>
        /// We care that this funciton gets called whenever the value of the dalnemexTestData.Step.Datapoint gets sent.
        /// </summary>
        /// <param name="datapoint">Pass the relevant Datapoint</param>
        private void UpdateTestStatusDatapoint(IXvdsDatapoint datapoint)
        {
            // Step.Update refreshes Step.Status from the datapoint before the switch reads it.
            dalnemexTestData.Step.Update();

            switch (dalnemexTestData.Step.Status)
            {
                case StepStatus.Pending:
                    break;
                case StepStatus.Start:
                    break;
                // Once the vehicle reports the step as running, the preconditions shown to the
                // user are cleared.
                case StepStatus.Running:
                    //Once the step is running, the preconditions are no longer needed.
                    if (PluginBase.PreconditionViewModel != null && PluginBase.PreconditionViewModel.Preconditions != null)
                    {
                        PluginBase.PreconditionViewModel.Preconditions.Clear();
                    }
                    break;
                case StepStatus.Complete:
                    // The check against Stop means a completion that arrives after the user
                    // pressed Stop, or outside a run, is ignored.
                    if (StartText != BaseResources.Stop) //Complete if they hit stop should not keep going
                    {
                        return;
                    }
                    // Completion of the last step ends the run, so UpdateDatapointCompleted marks
                    // the test Complete instead of advancing.
                    if (dalnemexTestData.LastStep.Datapoint.Id == datapoint.Id)
                    {
                        runningTest = false;
                    }
                    // Advances to the next step when one is left, which changes
                    // dalnemexTestData.Step before SendStartTestCommand below sends its start
                    // command.
                    UpdateDatapointCompleted();
                    // Thread.Sleep blocks the thread delivering this datapoint event for two
                    // seconds before the next step's start command goes out.
                    if (runningTest)
                    {
                        //Need to give the Dalnemex Vehicle enough time to handle the last command.
                        Thread.Sleep(2000);
                        SendStartTestCommand();
                    }
                    else
                    {
                        // Calling it with the current status rewrites ProgressText for that
                        // status, for example the completed label after UpdateDatapointCompleted
                        // set Complete.
                        ChangeTestStatus(testStatus, string.Empty);
                        StartText = BaseResources.Start;
                    }
                    // Unless the test must be ended by hand, Start stays disabled after completion
                    // until the vehicle's UpdateTestSuccessful reply enables it again.
                    if (!manuallyStopTest)
                    {
                        StartTestEnabled = false;
                    }

                    // Each completed step adds one completion line to the result text.
                    testResultsDescription += BaseResources.TestCompleted + Environment.NewLine;
                    break;
                case StepStatus.Failure:
                    if (StartText != BaseResources.Stop) //Complete if they hit stop should not keep going
                    {
                        return;
                    }
                    // The status datapoint carries no failure text, so the generic failure label
                    // is used.
                    HandleTestFailure(string.Empty);
                    StartTestEnabled = false;
                    break;
                case StepStatus.Alert:
                    if (StartText != BaseResources.Stop) //Complete if they hit stop should not keep going
                    {
                        return;
                    }
                    // Alerts from a step after the run has stopped chaining (runningTest false) do
                    // not change the status.
                    if (!runningTest)
                    {
                        return;
                    }
                    ChangeTestStatus(DalnemexTestStatus.Alert, string.Empty);
                    StartTestEnabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// While a standard step is running, the failure is first reported back to the vehicle, and
        /// then the status and label switch to Failure, using additionalInfo as the label when it
        /// is not empty.
        /// </summary>
        private void HandleTestFailure(string additionalInfo)
        {
            if (testStatus == DalnemexTestStatus.Standard)
            {
                // The "d" format writes the enum as its number, so the reply holds the
                // UpdateTestFailure command number as text.
                var setupFailureAChar = string.Format("{0:d}", TestCommand.UpdateTestFailure);
                Module.SendMessageResponse(0, setupFailureAChar);
            }
            ChangeTestStatus(DalnemexTestStatus.Failure, additionalInfo);
        }

        /// <summary>
        /// We care that this funciton gets called whenever the value of the dalnemexTestData.Step.Datapoint gets to completed.
        /// </summary>
        private void UpdateDatapointCompleted()
        {
            // With steps left and the run still active, it releases the old step's datapoints,
            // moves to the next step and resets its status to Pending, then sets up that step's
            // preconditions, readings and subscriptions. When no steps are left, it only marks the
            // test Complete and leaves ProgressText to the caller.
            if (dalnemexTestData.MoreStepsLeft)
            {
                if (runningTest)
                {
                    // runningTest is checked again after the pause, so a Stop that cleared it
                    // during the wait prevents the move to the next step.
                    Thread.Sleep(500);//Give the dalnemex vehicle some breathing room
                    if (runningTest)
                    {
                        UnsubscribeAssociatedDPs(true);
                        dalnemexTestData.MoveToNextStep();
                        dalnemexTestData.Step.Status = StepStatus.Pending;
                        dalnemexTestData.MainTestDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                        dalnemexTestData.MainTestDatapoint.UpdateDescriptions();
                        SetupPreconditionService();
                        CreateDPListAndRedraw();
                        SubscribeAssociatedDPs();
                    }
                }
            }
            else
            {
                // Sets the field directly without changing ProgressText; the caller refreshes the
                // label afterwards.
                testStatus = DalnemexTestStatus.Complete;
            }
        }

        /// <summary>
        /// Send the start test command to the test vehicle
        /// </summary>
        private void SendStartTestCommand()
        {
            // Start stays enabled only for manual-end tests, so that the user can stop them.
            if (!manuallyStopTest)
            {
                StartTestEnabled = false;
            }
            // runningTest must be set before ChangeTestStatus, because that method writes the
            // Standard label only while the test is running.
            runningTest = true;

            Module.SendMessageResponse(0, dalnemexTestData.StartTestCommand);
            ChangeTestStatus(DalnemexTestStatus.Standard, string.Empty);
        }

        /// <summary>
        /// Changes the running status of the main test to the provided status
        /// </summary>
        /// <param name="newStatus">This is one of the pre-defined status messages</param>
        private void ChangeTestStatus(DalnemexTestStatus newStatus, string extraInfo)
        {
            // Failure prefers the caller's message, such as the vehicle's failure text, over the
            // generic label. Standard is shown only while running, and every other status always
            // replaces ProgressText.
            testStatus = newStatus;
            if (testStatus == DalnemexTestStatus.Failure)
            {
                ProgressText = string.IsNullOrEmpty(extraInfo) ? GetStatusLabelString(testStatus) : extraInfo;
            }
            else if (testStatus != DalnemexTestStatus.Standard || runningTest)
            {
                ProgressText = GetStatusLabelString(testStatus);
            }
        }

        /// <summary>
        /// Gets the text to display for the given test status.
        /// </summary>
        /// <param name="testStatus"></param>
        /// <returns></returns>
        private string GetStatusLabelString(DalnemexTestStatus testStatus)
        {
            // Maps a status to the text shown to the user; None reads as in progress, and any
            // unlisted value falls back to StatusRunning.
            switch (testStatus)
            {
                case DalnemexTestStatus.Complete:
                    return BaseResources.TestCompleted;
                case DalnemexTestStatus.Failure:
                    return BaseResources.TestFailed;
                case DalnemexTestStatus.Alert:
                    return Resources.Alert;
                case DalnemexTestStatus.Delay:
                    return Resources.Delaying;
                case DalnemexTestStatus.None:
                    return BaseResources.TestInProgress;
                case DalnemexTestStatus.Standard:
                    // On the first step of a multi-step test the standard-test label is shown, and
                    // later steps name the test itself.
                    if (multipleStepTest && dalnemexTestData.StepIndex == 0)
                    {
                        return BaseResources.RunningStandardTest;
                    }
                    // The Test resource is appended only when the main datapoint's description
                    // does not already end with it (ignoring case), so the word is never doubled
                    // before the final period.
                    string testFriendlyName = dalnemexTestData.MainTestDatapoint.LongDescription;
                    if (!testFriendlyName.EndsWith(Resources.Test, StringComparison.OrdinalIgnoreCase))
                    {
                        testFriendlyName += " " + Resources.Test;
                    }
                    return Resources.Running + " " + testFriendlyName + ".";
                default:
                    return Resources.StatusRunning;
            }
        }

        private void HandleUpdateSuccess(string[] fields, int index)
        {
            // The reply re-enables Start and flips a Stop label back to Start; this is how the
            // button returns to Start after the user stops a test.
            StartTestEnabled = true;
            if (StartText == BaseResources.Stop)
            {
                StartText = BaseResources.Start;
            }
            bool isRunning = false;
            // fields[3] names the command being acknowledged; a value that does not parse becomes
            // 0 and is not treated as a start.
            if (fields.Length > 3)
            {
                int possibleStart = 0;
                int.TryParse(fields[3], out possibleStart);
                // An acknowledged start puts the button back to Stop and begins the elapsed or
                // countdown clock from this moment.
                if (possibleStart == (int)TestCommand.StartTest)
                {
                    StartText = BaseResources.Stop;
                    isRunning = true;
                    // This also restarts testStartTime, so the delay phase's time does not count
                    // toward the test time.
                    StartTestTimer();
                    if (testStatus != DalnemexTestStatus.Complete && runningTest)
                    {
                        testStatus = DalnemexTestStatus.Standard;
                        ProgressText = GetStatusLabelString(DalnemexTestStatus.Standard);
                        testResultsDescription += ProgressText + Environment.NewLine;
                    }
                }
            }
            if (isRunning && dalnemexTestData.IsCountDown)
            {
                countDownTimeEnd = testStartTime.Add(dalnemexTestData.CountDownTime);
            }
        }

        /// <summary>
        /// Sets the timer header for the current mode and resets the displayed time
        /// </summary>
        private void SetTimerDisplay()
        {
            // Set up the Friendly Message
            TimerHeader = delayingTest ? Resources.DelayColon :
                      dalnemexTestData.IsCountDown ? Resources.TimeRemainingColon : Resources.TimeSpentColon;
            TimeRemaining = Resources.ZeroTime;
        }

        /// <summary>
        /// Starts the test timer
        /// </summary>
        private void StartTestTimer()
        {
            // The first tick is 250 ms away and each tick re-arms the next one, so callbacks never
            // overlap on the thread pool.
            testStartTime = DateTime.Now;

            if (testTimer == null)
            {
                // Timeout.Infinite as the period makes the timer one-shot; UpdateTestTimer decides
                // whether it fires again.
                testTimer = new Timer(UpdateTestTimer, null, 250, Timeout.Infinite);
            }
            else
            {
                testTimer.Change(250, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Stops the timer and disposes of everything
        /// </summary>
        private void StopTestTimer()
        {
            if (testTimer != null)
            {
                // Disabling the timer first, then sleeping 500 ms, gives any tick already running
                // time to finish before the timer is disposed.
                testTimer.Change(Timeout.Infinite, Timeout.Infinite);
                Thread.Sleep(500);
                testTimer.Dispose();
                testTimer = null;
            }
        }

        /// <summary>
        /// Updates the test timer properly
        /// </summary>
        /// <param name="argument">The timer calls back to this function so that we can keep the time or handle a delay if one was set.</param>
        private void UpdateTestTimer(object argument)
        {
            // Runs on a thread-pool thread about every 250 ms. Elapsed time is always measured
            // from testStartTime, and the delay remaining is the selected delay in seconds minus
            // that elapsed time.
            var timeSpent = DateTime.Now - testStartTime;
            // With a 10 second delay and 3.2 seconds elapsed, 6.8 seconds remain, which the delay
            // handler shows as "00:06".
            var tyimeSpanRemaining = TimeSpan.FromTicks(TimeSpan.FromSeconds(dalnemexTestData.SelectedDelayTime).Ticks - timeSpent.Ticks);
            bool resetTimer = true;

            // Elapsed mode shows minutes and seconds, folding hours into minutes: 1 h 5 min 7 s
            // shows as "65:07".
            if (!dalnemexTestData.IsCountDown && !delayingTest)
            {
                TimeRemaining = string.Format("{0:00}:{1:00}", timeSpent.Hours * 60 + timeSpent.Minutes, timeSpent.Seconds);
            }
            else if (delayingTest)
            {
                TimeRemaining = TestTimerDelayTestHandler(tyimeSpanRemaining, ref resetTimer);
            }
            else
            {
                TimeRemaining = TestTimerCountdownHandler(timeSpent, ref resetTimer);
            }
            if (TimeRemaining != string.Empty)
            {
                TimerHeader = delayingTest ? Resources.DelayColon : dalnemexTestData.IsCountDown ? Resources.TimeRemainingColon : Resources.TimeSpentColon;
            }

            // The timer fires again only while the status is of a running type and neither handler
            // cleared resetTimer; StopTestTimer setting it to null also ends the cycle.
            if (resetTimer && IsTestStatusOfRunningType && testTimer != null)
            {
                testTimer.Change(250, Timeout.Infinite);
            }
        }

        private string TestTimerCountdownHandler(TimeSpan testTimeSpent, ref bool resetTimer)
        {
            string timeRemaining = string.Empty;
            // With a 30 second countdown and 12.4 seconds spent, 17.6 seconds remain and "00:17"
            // is shown.
            var remainingTime = TimeSpan.FromTicks(dalnemexTestData.CountDownTime.Ticks - testTimeSpent.Ticks);
            // When the countdown runs out, the vehicle is told to stop, the test is marked
            // Complete and logged, and the timer is not re-armed.
            if (remainingTime.Ticks > 0)
            {
                timeRemaining = string.Format("{0:00}:{1:00}", remainingTime.Hours * 60 + remainingTime.Minutes, remainingTime.Seconds);
            }
            else
            {
                timeRemaining = Resources.ZeroTime;
                StopTest();
                testStatus = DalnemexTestStatus.Complete;
                ProgressText = GetStatusLabelString(DalnemexTestStatus.Complete);
                testResultsDescription += ProgressText + " " + Environment.NewLine;
                resetTimer = false;
            }
            return timeRemaining;
        }

        private string TestTimerDelayTestHandler(TimeSpan remainingDelayTime, ref bool resetTimer)
        {
            string timeRemaining = string.Empty;

            // Until the delay runs out, the remaining delay is shown; with 5 seconds selected and
            // 5.1 seconds elapsed, the remaining time is negative and the else branch runs.
            if (remainingDelayTime.TotalSeconds > 0)
            {
                timeRemaining = string.Format("{0:00}:{1:00}", remainingDelayTime.Hours * 60 + remainingDelayTime.Minutes, remainingDelayTime.Seconds);
            }
            else
            {
                // The start command goes out when the delay ends; the clock then stops until the
                // vehicle acknowledges the start, when HandleUpdateSuccess restarts it in test
                // mode now that delayingTest is false.
                SendStartTestCommand();
                resetTimer = false;
                delayingTest = false;
                TimerHeader = dalnemexTestData.IsCountDown ? Resources.TimeRemainingColon : Resources.TimeSpentColon;
                timeRemaining = Resources.ZeroTime;
            }
            return timeRemaining;
        }

        /// <summary>
        /// When we get a failure command, set appropriately
        /// </summary>
        /// <param name="fields">Contains info from the Vehicle that was sent</param>
        private void HandleUpdateFailure(string[] fields, ref int index)
        {
            // Start is enabled again before the check, so a failure reply always frees the button.
            StartTestEnabled = true;
            // A failure reply counts only while a run is active; after a stop or between steps it
            // is ignored.
            if (StartText != BaseResources.Stop)
            {
                //The test was probably canceled through hitting the stop button. OR More Steps left.
                return;
            }

            // Both branches read the vehicle's message from fields[3] and turn every kind of line
            // break into a space, so "a\r\nb" becomes "a b" on the single status line.
            if (dalnemexTestData.StepIndex == 0)
            {
                //Failed on the first step (the main test), so there's no need to analyze delay. Just set the text.
                index += 2;
                var failMessage = fields[index++].Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", " ");
                testResultsDescription += failMessage + " " + Environment.NewLine;
                ChangeTestStatus(DalnemexTestStatus.Failure, failMessage);
                dalnemexTestData.Step.Status = StepStatus.Failure;
            }
            else
            {
                // For a later step, HandleTestFailure also reports the failure back to the vehicle
                // when a standard step is running, then shows the message.
                index += 2;
                var stepFailMessage = fields[index++].Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", " ");
                testResultsDescription += stepFailMessage + " " + Environment.NewLine;
                dalnemexTestData.Step.Status = StepStatus.Failure;
                HandleTestFailure(stepFailMessage);
            }
        }

        protected override void OnStart()
        {
            // StartText toggles the meaning of the button: Start begins a run, and any other text
            // stops the current one.
            if (StartText == BaseResources.Start)
            {
                StartText = BaseResources.Stop;
                SkipStandardTestEnabled = false;
                AvailablesEnabled = false;
                NumericEnabled = false;

                // Text that does not parse gives a delay of 0, which HandleStartInteraction treats
                // as no delay.
                int numericValue;
                int.TryParse(NumericValue, out numericValue);
                dalnemexTestData.SelectedDelayTime = numericValue;
                if (SelectedItem != null)
                {
                    int selectionData;
                    // The selected item's value is the enumeration id set in SetupInitialView; if
                    // it does not parse, 0 is sent.
                    int.TryParse(SelectedItem.Value, out selectionData);
                    dalnemexTestData.SelectionData = selectionData;
                }

                // Skipping the standard test moves straight to the next step, with its own
                // readings and subscriptions, before anything is sent to the vehicle.
                if (SkipStandardTest)
                {
                    UnsubscribeAssociatedDPs(true);
                    dalnemexTestData.MoveToNextStep();
                    CreateDPListAndRedraw();
                    SubscribeAssociatedDPs();
                }
                // The history entry takes its name from the main test datapoint's long
                // description.
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(dalnemexTestData.MainTestDatapoint.LongDescription, null);
                }
                // Each run starts with a blank line and a start marker in the result text.
                testResultsDescription += Environment.NewLine + BaseResources.TestStarted + Environment.NewLine;

                HandleStartInteraction();
            }
            else
            {
                // Clearing runningTest first stops a completion handler that is still running from
                // chaining into the next step's start.
                runningTest = false;
                StopTest();
                StopTestTimer();
                StartTestEnabled = false;
                // Only these statuses get the stopped message; Alert and Complete keep their own
                // text. StartText stays Stop until the vehicle's success reply changes it back.
                if (testStatus == DalnemexTestStatus.None || testStatus == DalnemexTestStatus.Standard ||
                    testStatus == DalnemexTestStatus.Delay || testStatus == DalnemexTestStatus.Failure)
                {
                    this.ProgressText = Resources.TestHasBeenStopped;
                    testResultsDescription += ProgressText + " " + Environment.NewLine;
                }
            }
        }

        protected override void OnQuit()
        {
            // Only screens where a test was started write a history entry, carrying all the text
            // gathered across their runs.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                // The history storage comes from the service locator and must be registered there
                // before the screen is quit.
                IVehicleHistoryStorage storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }
            Module.DatapointReceived -= Module_DatapointReceived;
            base.OnQuit();
        }

        /// <summary>
        /// Start the test by first checking any previous tests
        /// </summary>
        private void HandleStartInteraction()
        {
            // If a previous run is still marked as running, this press sends a stop and clears
            // Started instead of starting again.
            if (runningTest)
            {
                dalnemexTestData.Started = false;
                StopTest();
            }
            else
            {
                // The step is marked Start before any command goes out, so the completion and
                // failure handling in UpdateTestStatusDatapoint applies to this run.
                testStatus = DalnemexTestStatus.None;
                dalnemexTestData.Step.Status = StepStatus.Start;

                // The warning dialog appears only on the first start of this test model, because
                // Started is set right afterwards; blank or whitespace-only warnings are not
                // shown.
                if (!dalnemexTestData.Started && !string.IsNullOrEmpty(dalnemexTestData.WarningText) &&
                    !string.IsNullOrEmpty(dalnemexTestData.WarningText.Trim()))
                {
                    Messenger.Default.Send<DialogMessage>(
                        new DialogMessage(dalnemexTestData.WarningText, null)
                        {
                            Icon = MessageBoxImage.Asterisk,
                            Caption = Resources.Information
                        });
                }

                dalnemexTestData.Started = true;

                // Any delay above zero starts with a Delay status and the delay clock; otherwise
                // the start command is sent at once.
                delayingTest = dalnemexTestData.SelectedDelayTime > 0;
                testStatus = delayingTest ? DalnemexTestStatus.Delay : DalnemexTestStatus.Standard;
                ProgressText = GetStatusLabelString(testStatus);
                SetTimerDisplay();

                // With no delay, the timer is not started here; it starts when the vehicle
                // acknowledges the start command in HandleUpdateSuccess.
                if (!delayingTest)
                {
                    SendStartTestCommand();
                }
                else
                {
                    StartTestTimer();
                }
            }
        }

        private void StopTest()
        {
            // The message is the StopTest command number followed by a § character, sent with the
            // same leading 0 as the other replies.
            var stopCommandResponse = string.Format("{0}§", (int)TestCommand.StopTest);

            Module.SendMessageResponse(0, stopCommandResponse);
        }

    }
}
