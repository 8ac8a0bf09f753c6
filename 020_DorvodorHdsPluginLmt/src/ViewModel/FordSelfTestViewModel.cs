/*
 * Runs a server-driven self test and collects its outcome. The start message sets the datapoint
 * and, for some test types, an instruction text. Update-success messages report progress,
 * acknowledge it with "0" and end the run on success. Update-failure messages map a result code to
 * text and may carry a fault list that fills Faults. Status lines build up in
 * testResultsDescription, and Cleanup writes them with testResult to the vehicle history.
 * StartTestVisible and AbortTestVisible act as a pair, so showing one hides the other.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
    /// <summary>
    /// Layout to control a Ford Self Test
    /// </summary>
    public class FordSelfTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Test results specific to this layout
        /// </summary>
        private string testResultsDescription;

        /// <summary>
        /// Stored test result to write to the vehicle hisotory
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FordSelfTestViewModel()
        {
            // Shown until the start message or a test update replaces it.
            ProgressText = Base.Properties.Resources.PressStartToBegin;
            Faults = new ObservableCollection<FaultModel>();

            // If in design mode populate the data model
            if (IsInDesignModeStatic)
            {
                // Sample faults for the designer only.
                Faults.Add(new FaultModel()
                {
                    Id = "C1155",
                    Description = "Left Front Wheel Speed Sensor Short To Ground"
                });

                Faults.Add(new FaultModel()
                {
                    Id = "C1154",
                    Description = "Right Front Wheel Speed Sensor Short To Ground"
                });
            }
        }

        #region Properties

        /// <summary>
        /// Gets list of faults
        /// </summary>
        public ObservableCollection<FaultModel> Faults { get; private set; }

        /// <summary>
        /// Gets if there are fault codes
        /// </summary>
        public bool HasFaults 
        { 
            get
            {
                // Because this value is derived, it raises no change event of its own; OnStart and
                // the fault parsing raise HasFaults explicitly after changing Faults.
                return Faults.Count > 0;
            }
        }

        /// <summary>
        /// Gets abort test command
        /// </summary>
        public ICommand AbortTestCommand
        {
            get
            {
                // A new command object is created on each read.
                return new RelayCommand(OnAbort);
			}
        }

        public override bool StartTestVisible
        {
            get
            {
                return base.StartTestVisible;
            }

            set
            {
                base.StartTestVisible = value;

                // Toggle buttons
                if (value == true)
                {
                    // Showing Start hides Abort; hiding Start leaves Abort as it is.
                    AbortTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets abort test visible
        /// </summary>
        private bool abortTestVisible;
        public bool AbortTestVisible 
        {
            get
            {
                return this.abortTestVisible;
            }

            set
            {
                if (Set(ref abortTestVisible, value))
                {
                    // Toggle buttons
                    if (value == true)
                    {
                        // Showing Abort hides Start. Setting Start to false does not touch Abort,
                        // so the two setters do not call each other back and forth.
                        StartTestVisible = false;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Parses messages from Server
        /// </summary>
        /// <param name="fields">Message fields/data</param>
        public override void ParseMessage(string[] fields)
        {
            // Field 0 is the command code; other codes are ignored.
            switch (short.Parse(fields[0]))
            {
                case CommandMsgConstants.cmd_StartSpecialTest:
                    // Start special test
                    this.HandleStartSpecialTestMessage(fields);
                    break;
                case CommandMsgConstants.cmd_UpdateSuccess:
                    this.HandleUpdateSuccess(fields);
                    break;
                case CommandMsgConstants.cmd_UpdateFail:
                    this.HandleUpdateFailure(fields);
                    break;
            }
        }

        /// <summary>
        /// Cleans up any resources being used
        /// </summary>
        public override void Cleanup()
        {
            // Add the test results to the vehicle history
            if (testResult != null)
            {                
                // A result exists only once OnStart has run, because OnStart creates it the first
                // time.
                this.AddTestResultToVehicleHistory();
            }

            base.Cleanup();
        }

        #region Test Control Methods

        protected override void OnStart()
        {            
            // Clears faults from an earlier run. HasFaults is raised by hand because it is
            // computed from Faults.
            this.Faults.Clear();
            this.RaisePropertyChanged(() => this.Faults);
            this.RaisePropertyChanged(() => this.HasFaults);

            // The first start names the result after the datapoint from the start message, so that
            // message must arrive before OnStart. Later starts reuse the result and insert a blank
            // line between runs.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
            else
            {
                testResultsDescription += Environment.NewLine;
            }

            base.OnStart();
        }

        protected override void OnStop()
        {
            // Records the stop in the result text before the base stop handling.
            testResultsDescription += Base.Properties.Resources.TestStopped + Environment.NewLine;
            base.OnStop();
        }

        /// <summary>
        /// Sends an abort command to server
        /// </summary>
        protected void OnAbort()
        {
            // Only sets the module's abort flag; no message is sent from here.
            this.Module.SetAbortFlag(true);
        }

        #endregion

        /// <summary>
        /// Populates the view with the faults
        /// </summary>
        /// <param name="subString">The sub strings</param>
        private void HandleUpdateSuccess(string[] subString)
        {           
            int fieldIndex = 2;
            int result = int.Parse(subString[fieldIndex++]);
            switch (result)
            {
                // Field 2 is the result code. TestSuccessful ends the run: input is accepted
                // again, Start is shown (which hides Abort) and no acknowledgement is sent.
                case (int)TestResult.TestSuccessful:
                    ProgressText = Properties.Resources.TestSuccessfulNoFaults;
                    TestAcceptingInput = true;
                    StartTestVisible = true;
                    testResultsDescription += ProgressText + Environment.NewLine;
                    return;

                // Intermediate states show Abort, hiding Start, and then reach the acknowledgement
                // below.
                case (int)TestResult.TestInProgress:
                    ProgressText = Base.Properties.Resources.TestInProgress;
                    AbortTestVisible = true;
                    break;

                case (int)TestResult.SelfTestInitialized:
                    ProgressText = Properties.Resources.SelfTestInitialized;
                    AbortTestVisible = true;
                    break;

                case (int)TestResult.ExtensiveTestInitialized:
                    ProgressText = Properties.Resources.LongTestInitialized;
                    AbortTestVisible = true;
                    break;
            }

            // Acknowledges each non-final update with "0". An unrecognised code also reaches here
            // with ProgressText unchanged, so the previous text is logged again.
            Module.SendMessageResponse(CommandMsgConstants.cmd_none, "0");

            testResultsDescription += ProgressText + Environment.NewLine;
        }

        private void HandleUpdateFailure(string[] subString)
        {            
            // Field 2 is the result code. Field 3, when present and non-empty, is the
            // fault-support flag, and field 4 holds the fault list.
            int fieldPos = 2;
            int result = int.Parse(subString[fieldPos++]);
            switch (result)
            {
                case (int)TestResult.TestFailedFaults:
                    ProgressText = Properties.Resources.TestCompleteWithSomeFaults;
                    break;

                case (int)TestResult.TestAborted:
                    ProgressText = Base.Properties.Resources.TestAborted;
                    break;

                case (int)TestResult.ConditionsNotCorrect:
                    ProgressText = Properties.Resources.ConditionsNotCorrect;
                    break;

                case (int)TestResult.TestNotSupported:
                    ProgressText = Base.Properties.Resources.TestNotSupported;
                    break;

                case (int)TestResult.FailureUnknownResult:
                    ProgressText = Base.Properties.Resources.UnknownTestResult;
                    break;

                case (int)TestResult.TestFailedFaultCodesNotObtained:
                    ProgressText = Properties.Resources.TestFailedFaultsUnknown;
                    break;

                case (int)TestResult.ConnectionToVehicleLost:
                    ProgressText = Properties.Resources.ConnectionLost;
                    break;

                // Any unlisted code is reported as a generic failure.
                default:
                    ProgressText = Base.Properties.Resources.TestFailed;
                    break;
            }

            // Check for faults
            if (fieldPos < subString.Length && subString[fieldPos] != string.Empty)
            {
                int supportsFaultCodes = int.Parse(subString[fieldPos++]);
                // Only flag value 2 causes the fault list to be read; any other value leaves
                // Faults as it was.
                if (supportsFaultCodes == 2)
                {
                    string faultId = string.Empty;
                    string faultText = string.Empty;
                    // Entries are ';'-separated "id=text" pairs. For example, "C1155=Left
                    // sensor;C1154=Right sensor;" yields two faults, and the trailing empty entry
                    // splits into one part and is skipped.
                    string[] faults = subString[fieldPos++].Split(';');

                    // Clear the fault list
                    this.Faults.Clear();

                    for (int i = 0; i < faults.Length; i++)
                    {
                        string[] fault = faults[i].Split('=');
                        if (fault.Length == 1) // empty
                        {
                            continue;
                        }
                        else
                        {
                            faultId = fault[0];
                            // Only the text up to a second '=' is kept, so "A=b=c" stores "b".
                            faultText = fault[1];

                            // Add new fault model
                            this.Faults.Add(new FaultModel()
                            {
                                Description = faultText,
                                Id = faultId
                            });
                        }
                    }

                    // Notify the UI of changes
                    this.RaisePropertyChanged(() => this.HasFaults);
                }
            }

            // Any failure ends the run: Start is shown, which hides Abort, and input is accepted
            // again.
            StartTestVisible = true;
            TestAcceptingInput = true;

            testResultsDescription += ProgressText + Environment.NewLine;
        }
        #region ParseMessage Methods

        /// <summary>
        /// Sets up a self test.
        /// </summary>
        /// <param name="fields">The message fields</param>
        private void HandleStartSpecialTestMessage(string[] fields)
        {
            const int fieldPos = 2;

            // Field 2 is the datapoint id, field 3 is not read here, and field 4 is the test type.
            uint mid = uint.Parse(fields[fieldPos]);
            this.Datapoint = this.Module.CreateDatapoint(mid);
            this.Datapoint.UpdateDescriptions();

            int testType = int.Parse(fields[fieldPos + 2]);

            // Test types not listed here leave ProgressText unchanged.
            if ((testType == 5) ||   // Crank engine
                (testType == 10))    // Starter cutout
            {
                this.ProgressText = Properties.Resources.VerifyKeyInPosition;
            }
            else if ((testType == 6) ||     // Self Test
                     (testType == 17))      // Extended Self Test
            {
                this.ProgressText = Properties.Resources.StartAndAllowToReachTemp;
            }
        }

        #endregion

        /// <summary>
        /// Add the current test results to the vehicle history
        /// </summary>
        private void AddTestResultToVehicleHistory()
        {
            testResult.ResultDescription = testResultsDescription;
            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);

            // Cleared after saving so a later save starts from fresh text; testResult itself is
            // kept.
            testResultsDescription = string.Empty;
        }
    }
}
