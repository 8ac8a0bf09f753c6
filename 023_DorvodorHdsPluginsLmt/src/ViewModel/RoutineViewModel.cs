using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Hds.Plugins.Lmt.Properties;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    /// <summary>
    /// View Model for the Routines Screen
    /// </summary>
    public class RoutineViewModel : LmtPluginViewModel
    {
        #region Fields

        private bool routineStoppable = true;

        private IXvdsDatapoint datapoint;

        private IXvdsDatapoint testStatusDp;

        private string currentValue = "Unknown";

        private int associatedCatID = 0;

        private bool testAborted = false;

        private bool isCalibration = false;

        private bool isFordType2Routine = false;

        private bool threadActive = false;

        private int testID = 0;

        private int testIDMSB = 0;

        private string enteredValue = string.Empty;

        private bool currentValueVisible = true;

        private bool abortButtonVisible = false;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// The form ID that has been selected previously
        /// </summary>
        public LmtFormId FormId { get; set; }

        /// <summary>
        /// Possible enumeration values, if any
        /// </summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }

        /// <summary>
        /// Selected enumeration value, if any
        /// </summary>
        public EnumItem SelectedEnumeration { get; set; }

        /// <summary>
        /// Minimum value allowed for numeric tests
        /// </summary>
        public string MinimumValue { get; set; }

        /// <summary>
        /// Maximum value allowed for numeric tests
        /// </summary>
        public string MaximumValue { get; set; }

        public string Units { get; set; }

        public bool UnitsNotEmpty { get { return Units != null && Units.Length > 0; } }

        public bool SecondToggleButtonVisible { get { return false; } }

        /// <summary>
        /// Text shown on the Start button.
        /// </summary>
        public string StartButtonText { get { return "Start"; } }

        /// <summary>
        /// Startup default enumeration value
        /// </summary>
        public string DefaultEnumeration { get; set; }

        /// <summary>
        /// Value to be sent to the PC in NumericTest routines
        /// </summary>
        public string EnteredValue
        {
            get
            {
                return enteredValue;
            }
            set
            {
                Set(ref enteredValue, value);
            }
        }

        /// <summary>
        /// Current value of the datapoint
        /// </summary>
        public string CurrentValue
        {
            get
            {
                return currentValue;
            }
            private set
            {
                Set(ref currentValue, value);
            }
        }

        /// <summary>
        /// Whether the current value datapoint is visible, applies only to calibrations currently
        /// </summary>
        public bool CurrentValueVisible
        {
            get
            {
                return currentValueVisible;
            }
            set
            {
                Set(ref currentValueVisible, value);
            }
        }

        /// <summary>
        /// Always false. Present because test control requires a Continue button but we don't use it.
        /// </summary>
        public bool ContinueButtonVisible { get { return false; } }

        /// <summary>
        /// Does the box allow aborting routines?
        /// </summary>
        public bool AbortButtonVisible
        {
            get
            {
                return abortButtonVisible;
            }
            set
            {
                if (Set(ref abortButtonVisible, value))
                {
                    // Show the Abort button and hide the Start button (if we're waiting to start).
                    if (value == true)
                    {
                        StartButtonVisible = StopButtonVisible = false;
                    }
                }
            }
        }

        #endregion // Properties

        #region Commands

        /// <summary>
        /// This command aborts the active test.
        /// </summary>
        public ICommand AbortTestCommand
        {
            get
            {
                return new RelayCommand(OnAbort, () => { return TestAcceptingInput; });
            }
        }

        public override ICommand QuitTestCommand
        {
            get
            {
                return new RelayCommand(OnQuit, () => { return TestAcceptingInput && AbortButtonVisible == false; });
            }
        }

        /// <summary>
        /// Starts the selected test
        /// </summary>
        public override ICommand StartTestCommand
        {
            get
            {
                switch (FormId)
                {
                    case LmtFormId.LMT_EnumerationTest:
                        return new RelayCommand(OnStart, () => { return TestAcceptingInput && StartButtonEnabled && SelectedEnumeration != null; });
                    case LmtFormId.LMT_Numeric_Tests_Screen:
                        return new RelayCommand(OnStart, () => { return TestAcceptingInput && StartButtonEnabled && string.IsNullOrEmpty(EnteredValue) == false; });

                    case LmtFormId.LMT_ProceduralTest: // fall through
                    default:
                        return base.StartTestCommand; // Parent class's command handles this fine
                }
            }
        }

        #endregion // Commands

        #region Public Members

        /// <summary>
        /// Handles incoming messages specific to this plugin
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            short m = 0;
            m = short.Parse(fields[0]);

            switch (m)
            {
                case 201: // Start special test
                    HandleStartSpecialTestMessage(fields);
                    break;
                case 206: // Update success
                    HandleUpdateSuccess(fields);
                    break;
                case 217: // Update failure
                    HandleUpdateFailure(fields);
                    break;
                case 208: // Status message
                    ProgressText = fields[1];
                    SendTestMessage(TestCommand.START_TEST);
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes from module events.
        /// </summary>
        public override void Cleanup()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }

        #endregion // Public Members

        #region Protected Members

        /// <summary>
        /// Starts the selected test, validating the entered value for numeric tests.
        /// </summary>
        protected override void OnStart()
        {
            if (FormId == LmtFormId.LMT_Numeric_Tests_Screen &&
                NumericTestViewModel.ValidateEntry(EnteredValue, MinimumValue, MaximumValue) == false)
            {
                EnteredValue = String.Empty;
                return;
            }

            if (!isFordType2Routine)
            {
                SendStartMessage();

                if (!isCalibration && testStatusDp != null)
                {
                    Thread thread = new Thread(Thread_WaitForTestActive);
                    thread.Start();
                }
            }
            else  // Ford Type 2
            {
                #region Ford Type 2
                TestAcceptingInput = false;
                ProgressText = Resources.TestInProgress;
                SendStartMessage();
                #endregion
            }

        }

        /// <summary>
        /// Aborts the test by setting flag in the box to notify of abort
        /// </summary>
        protected void OnAbort()
        {
            Module.SetAbortFlag(true);
            TestAcceptingInput = false;
            testAborted = true;
        }

        /// <summary>
        /// Stops the active test
        /// </summary>
        protected override void OnStop()
        {
            SendTestMessage(TestCommand.STOP_TEST);
            if (!isCalibration && testStatusDp != null)
            {
                Thread thread = new Thread(Thread_WaitForTestInactive);
                thread.Start();
            }
        }

        /// <summary>
        /// Given a category, subscribe to its datapoints and add them to
        /// our list of datapoints to watch.
        /// </summary>
        /// <param name="associatedCatId">The category to watch</param>
        protected override void PopulateAssociatedParameters(int associatedCatId)
        {
            if (associatedCatID == 0)
            {
                return;
            }

            List<IXvdsDatapoint> dpList = new List<IXvdsDatapoint>(Module.GetCategoryById(associatedCatId).GetDatapoints());
            dpList.ForEach((dp) => { dp.UpdateDescriptions(); dp.UpdateAttributes(DatapointAttributes.ShortDescription | DatapointAttributes.Value); });
            this.DatapointsSubscribed.AddRange(dpList);

            // Pull out the Status datapoint so we can watch it to determine if the test is done.
            testStatusDp = dpList.FirstOrDefault((dp) => { return dp.LongDescription.Contains("Status"); });

            if (testStatusDp != null)
            {
                testStatusDp.Subscribe();
                testStatusDp.UpdateAttributes(DatapointAttributes.ShortDescription);
                dpList.Remove(testStatusDp);
            }

            // DatapointModel has a constructor that takes an XvdsDatapoint, so each member of the
            // dpList collection is sent through that constructor with the LINQ Select call.
            ParameterList.Datapoints = new ObservableCollection<DatapointModel>(dpList.Select((dp) => { return new DatapointModel(dp); }));
        }

        #endregion // Protected Members

        #region Private Members

        #region Routine Watch Thread Methods

        /// <summary>
        /// Threaded function that waits for a test to become active, then updates
        /// its display to reflect that.
        /// </summary>
        private void Thread_WaitForTestActive()
        {
            // Delay a sec before checking.
            threadActive = true;
            TestAcceptingInput = false;
            ProgressText = Resources.RoutineStarting;
            Thread.Sleep(1000);

            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 3000)
            {
                if (IsTestActive())
                {
                    break;
                }
                Thread.Sleep(250);
            }

            if (!IsTestActive())
            {
                // Show an error.
                ProgressText = Resources.RoutineFailedStart;
                Thread.Sleep(1000);
            }

            UpdateRoutineStatus();
            threadActive = false;
        }

        /// <summary>
        /// Checks the status of the test status datapoint on the box and returns true if it is inactive
        /// </summary>
        /// <returns></returns>
        private bool IsTestInactive()
        {
            if (testStatusDp == null)
            {
                return false;
            }
            testStatusDp.UpdateAttributes(DatapointAttributes.ShortDescription | DatapointAttributes.Value);
            string status = testStatusDp.ValueWithUnit.Trim();
            switch (status)
            {
                case "Inactive":
                // Ford DCT
                case "5 -Standby":   // GROL_testStatusProcessingComplete, Transmission SCI, Clutch BackLash Routine
                // Dalnemex
                case "Disable":
                // Ford Gas
                case "ENGRPM LO":
                case "Stationary Regeneration Not Rq":  // GROL_testStatusRegenNotRequested
                // Isuzu / UD
                case "Not Active":
                // Torlalor
                case "Not Running":  // GROL_testStatusRoutineNotRunning
                case "Not Run":
                // Paccar
                case "Not Triggered":
                case "None":
                {
                    return true;
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Checks the status of the test status datapoint on the box and returns true if it is active
        /// </summary>
        /// <returns></returns>
        private bool IsTestActive()
        {
            if (testStatusDp == null)
            {
                return false;
            }
            testStatusDp.UpdateAttributes(DatapointAttributes.ShortDescription | DatapointAttributes.Value);
            string status = testStatusDp.ValueWithUnit.Trim();

            switch (status)
            {
                case "Active":
                case "Entering Regeneration":     // Torlalor
                case "Initializing":
                case "Initializing State":
                case "Running":
                case "Warmup":
                case "Doser Purging":
                case "Regeneration in Process":
                case "Routine in progress":
                case "Eng Control State":
                case "Push DPF Switch":
                {
                    return true;
                }
                default:
                {
                    return false;
                }
            }
        }

        #endregion // Routine Watch Thread Methods

        /// <summary>
        /// Updates the start, stop and "Input Accepting" buttons to reflect the status 
        /// of the test watchpoint status datapoint.
        /// </summary>
        private void UpdateRoutineStatus()
        {
            TestAcceptingInput = true;
            string val = "Test Status: " + testStatusDp.ValueWithUnit;

            if (IsTestActive())
            {
                StopButtonVisible = true;
            }
            else
            {
                StartButtonVisible = true;

                // Only enable the start button for inactive tests, or in case of enumerations, only enum items not status
                // For enumerations, the test start time is when after user selects an enum item (e.g. select ADR Faults to read, then Start)
                if (FormId != LmtFormId.LMT_EnumerationTest || SelectedEnumeration != null)
                {
                    StartButtonEnabled = IsTestInactive();
                }
            }
            ProgressText = val;
        }

        /// <summary>
        /// Sends a TestCommand.START_TEST message to the PC.
        /// </summary>
        private void SendStartMessage()
        {
            if (FormId == LmtFormId.LMT_EnumerationTest)
            {
                SendTestMessage(TestCommand.START_TEST, SelectedEnumeration.Id.ToString());
            }
            else if (FormId == LmtFormId.LMT_Numeric_Tests_Screen)
            {
                SendTestMessage(TestCommand.START_TEST, EnteredValue);
            }
            else
            {
                SendTestMessage(TestCommand.START_TEST);
            }
        }

        /// <summary>
        /// Threaded function that waits for a test to become inactive, then updates
        /// its display to reflect that.
        /// </summary>
        private void Thread_WaitForTestInactive()
        {
            // Delay a sec before checking.
            threadActive = true;
            TestAcceptingInput = false;
            ProgressText = Resources.RoutineStopping;
            Thread.Sleep(1000);

            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 3000)
            {
                if (IsTestInactive())
                {
                    break;
                }
                Thread.Sleep(250);
            }

            if (!IsTestInactive())
            {
                // Show an error.
                ProgressText = Resources.RoutineFailedStop;
                Thread.Sleep(1000);
            }

            UpdateRoutineStatus();
            threadActive = false;
        }

        /// <summary>
        /// Responds to the receipt of new datapoints.
        /// </summary>
        /// <param name="sender">Unused object reference</param>
        /// <param name="e">Indicates whether the datapoints is in our list of watched DPs</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (testStatusDp != null && threadActive == false && isFordType2Routine == false)
            {
                // Just update the status.
                testStatusDp.UpdateAttributes(DatapointAttributes.ShortDescription);
                UpdateRoutineStatus();
            }
        }

        /// <summary>
        /// Sends a command and optional argument in a single message to the PC.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="arg"></param>
        private void SendTestMessage(TestCommand command, string arg = null)
        {
            string msg = String.Format("{0:d}", command);
            if (arg != null)
            {
                msg += String.Format("\x00a7{0}", arg);
            }

            Module.SendMessageResponse(0, msg);
        }

        /// <summary>
        /// Handle the start message we received (index 1) from the PC through the message endpoint.
        /// </summary>
        /// <param name="subString">Fields</param>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            int idx = 2;
            uint dpID = uint.Parse(subString[idx++]);
            datapoint = Module.CreateDatapoint(dpID);
            datapoint.UpdateDescriptions();

            testID = int.Parse(subString[idx++]);

            // Check if its stoppable.
            routineStoppable = (testID & 256) != 0;
            isCalibration = (testID & 1024) != 0;
            isFordType2Routine = (testID & 2048) != 0;
            testIDMSB = testID >> 8;

            associatedCatID = int.Parse(subString[idx++]);
            PopulateAssociatedParameters(associatedCatID);

            if (FormId == LmtFormId.LMT_EnumerationTest)
            {
                ProgressText = "Click an item and press Start to begin.";
                int num = int.Parse(subString[idx++]);
                List<EnumItem> enums = new List<EnumItem>();

                for (int i = 0; i < num; i++)
                {
                    enums.Add(new EnumItem(subString[idx++], subString[idx++]));
                }

                Enumerations = new ObservableCollection<EnumItem>(enums);
                RaisePropertyChanged(() => Enumerations);

                if (DefaultEnumeration != null)
                {
                    SelectedEnumeration = Enumerations.FirstOrDefault(en => en.Id == DefaultEnumeration);
                }
                else
                {
                    SelectedEnumeration = Enumerations.FirstOrDefault();
                }

                RaisePropertyChanged(() => SelectedEnumeration);

                DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                CurrentValueVisible = !isCalibration;
            }
            else if (FormId == LmtFormId.LMT_Numeric_Tests_Screen)
            {
                ProgressText = "Enter a value and press Start to begin.";

                datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.MaximumValue | DatapointAttributes.MinimumValue | DatapointAttributes.Units);
                MinimumValue = datapoint.MinimumValue;
                MaximumValue = datapoint.MaximumValue;
                Units = datapoint.Units;
                RaisePropertyChanged(() => MinimumValue);
                RaisePropertyChanged(() => MaximumValue);
                RaisePropertyChanged(() => Units);
                RaisePropertyChanged(() => UnitsNotEmpty);
            }
            else
            {
                ProgressText = "Press Start to begin.";
            }

            // Call test control logic to update UI properly for the test.
            if (isCalibration == false && isFordType2Routine == false && testStatusDp != null)
            {
                UpdateRoutineStatus();
            }

            // We want to receive datapoint events, not datagrid events like JasonBoxViewModel
            // (we don't work with the datagrid formats.)
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(this.DatapointsSubscribed);
        }

        /// <summary>
        /// Handles all situations where the box informs us that a test was a success.
        /// </summary>
        /// <param name="subString">Fields</param>
        private void HandleUpdateSuccess(string[] subString)
        {
            bool abortable = AbortButtonVisible;
            AbortButtonVisible = false;
            StartButtonVisible = true;

            if (testAborted && abortable)
            {
                ProgressText = Resources.TestAborted;
                TestAcceptingInput = true;
                testAborted = false;
            }
            else if (isCalibration)
            {
                TestAcceptingInput = true;
                GetTestCompletedMessage();
            }
            else if (testStatusDp == null && isFordType2Routine == false)
            {
                TestAcceptingInput = true;

                if (routineStoppable)
                {
                    StopButtonVisible = true;
                    ProgressText = "Test has initiated, and will run until stopped by the user.";
                }
                else
                {
                    GetTestCompletedMessage();
                }
            }
            else if (isFordType2Routine)
            {
                if (testStatusDp != null)
                {
                    testStatusDp.UpdateAttributes(DatapointAttributes.ShortDescription | DatapointAttributes.Value);
                    ProgressText = "Test Result: " + testStatusDp.ValueWithUnit;
                }
                else
                {
                    GetTestCompletedMessage();
                }
                TestAcceptingInput = true;
            }
            if (testIDMSB == 0x27 /* 39 chrysler12vinhibits */)
            {
                StartButtonEnabled = false;
            }
        }

        /// <summary>
        /// Sets the progress text shown to the user when a test completes (plugin specific).
        /// </summary>
        private void GetTestCompletedMessage()
        {
            string completionText = string.Empty;
            int group = testIDMSB;
            switch (group)
            {
                case 0x27: // chrysler12vinhibits
                {
                    // This test always "succeeds" since it just enables or disables 12v stop, so don't label it as successful, just completed.
                    completionText = Resources.ChryslerResetDutyCycleMapsCompleteMsg;
                }
                break;
                default:
                {
                    if (isCalibration)
                    {
                        completionText = Resources.CalibrationSuccessful;
                    }
                    else
                    {
                        completionText = Resources.TestCompleted;
                    }
                }
                break;
            }
            ProgressText = completionText;
        }

        /// <summary>
        /// Handles situations where we were told the routine failed (by index 0 of fields).
        /// </summary>
        /// <param name="subString">Fields</param>
        private void HandleUpdateFailure(string[] subString)
        {
            bool abortable = AbortButtonVisible;
            AbortButtonVisible = false;
            StartButtonVisible = true;
            // Failure handling         
            if (testAborted && abortable)
            {
                ProgressText = Resources.TestAborted;
                TestAcceptingInput = true;
                testAborted = false;
            }
            else if (isCalibration)
            {
                TestAcceptingInput = true;
                ProgressText = Resources.CalibrationFailed;
            }
            else if (isFordType2Routine)
            {
                ProgressText = Resources.TestFailed;
                TestAcceptingInput = true;
                StartButtonEnabled = true;
            }
            else
            {
                ProgressText = Resources.TestFailed;

                TestAcceptingInput = true;
            }
        }

        #endregion // Private Members
    }
}
