/*
 * Runs a module-driven procedural test screen whose state is set by incoming field arrays.
 * ParseMessage dispatches on the first field. The start-test message creates the test datapoint
 * and subscribes the associated parameters. It also picks a result status datapoint and, for the
 * QS test mode, an engine-state datapoint. Success, failure and error replies reset the buttons
 * and append to a running result log, while any other code is an extended command that sets texts
 * or the Start button. Datapoint updates drive completion of the control-air test and the live
 * engine-state text. OnStart acts as Stop while the start text reads Stop, and OnQuit writes the
 * accumulated result to vehicle history.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torlalor.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    public class TorlalorProceduralTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Test ids the start-test message can carry; several of them select special progress text,
        /// button rules or status handling below.
        /// </summary>
        private const int TestIdVerifyQSTestMode = 3;
        private const int TestIdFICM = 38;
        private const int TestIdActuatorTest1 = 39;
        private const int TestIdActuatorTest2 = 40;
        private const int TestIdControlAir = 56;
        /// <summary>
        /// A failure with this code hides and disables Start instead of offering a retry.
        /// </summary>
        private const int FailureCodeDatapointInvalid = 14;
        /// <summary>
        /// Datapoint id looked up to choose the engine-state datapoint in the QS test mode.
        /// </summary>
        private const uint MiscpuMemeDPId = 3512;
        /// <summary>
        /// Extended command codes handled in HandleExtendedCommand; each takes its argument from
        /// the field after the code.
        /// </summary>
        private const int SetTestProgressText = 103;
        private const int SetStartText = 105;
        private const int EnableStart = 107;
        /// <summary>
        /// EnableStart argument that enables the Start button; any other value disables it.
        /// </summary>
        private const string EnableDisableValue = "1";

        /// <summary>
        /// Set by the start-test message; selects progress texts, button rules and status handling.
        /// </summary>
        private int testId;
        private bool showBusyIndicator;
        /// <summary>
        /// Datapoint whose value is shown as the engine state in the QS test mode; it is assigned
        /// only in that mode.
        /// </summary>
        private IXvdsDatapoint engineOpStateDPId;
        /// <summary>
        /// Set once the result datapoint reports Active. A later Inactive or completed value counts
        /// as the end of the control-air test only after the test actually ran.
        /// </summary>
        private bool testIsRunning = false;
        /// <summary>
        /// Created on the first start and reused on later starts, so one history entry covers every
        /// run until quit.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Log of started, stopped and result lines, stored as the result description when the
        /// screen quits.
        /// </summary>
        private string testResultDescription;
        /// <summary>
        /// Status datapoint picked from the parameters; its value text is compared with the Active
        /// and Inactive resource texts.
        /// </summary>
        public IXvdsDatapoint ResultDp;

        public TorlalorProceduralTestViewModel()
        {
            ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.PressStartToBegin;
        }

        public bool ShowBusyIndicator
        {
            get { return showBusyIndicator; }
            private set
            {
                // Raises a notification only when the value actually changes.
                if (showBusyIndicator != value)
                {
                    showBusyIndicator = value;
                    RaisePropertyChanged(() => ShowBusyIndicator);
                }
            }
        }

        /// <summary>
        /// Determines this has status 'Active' 
        /// </summary>
        /// <returns></returns>
        private bool IsActive()
        {
            // Compares the datapoint's value text with the Active resource string, so the check
            // relies on the value having been refreshed.
            return ResultDp.Value == Dorvodor.Hds.Plugin.Base.Properties.Resources.Active ? true : false;
        }

        /// <summary>
        /// Determines if this has status 'Inactive' 
        /// </summary>
        /// <returns></returns>
        private bool IsInactive()
        {
            // Both the Inactive text and the Torlalor TestCompleted text count as inactive.
            return ResultDp.Value == Dorvodor.Hds.Plugin.Base.Properties.Resources.Inactive || ResultDp.Value == Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TestCompleted ? true : false;
        }

        /// <summary>
        /// Gets the engine state monitor status.
        /// </summary>
        /// <param name="datapointValue">The datapoint value.</param>
        private void GetEngineStateMonitorStatus(string datapointValue)
        {
            // Known raw state names are swapped for resource texts by exact, case-sensitive match;
            // any other value is shown unchanged. The result becomes the progress text.
            string resultValue = datapointValue;

            switch (datapointValue)
            {
                case "All Speed Accelerator":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AllSpeedAccelerator;
                    break;
                case "Automotive Governor":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AutomotiveGovernor;
                    break;
                case "Cruise Control":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.CruiseControl;
                    break;
                case "Road Speed Governor State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.RoadSpeedGovernorState;
                    break;
                case "Low Speed Governor State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.LowSpeedGovernorState;
                    break;
                case "Air Density Limit State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AirDensityLimitState;
                    break;
                case "Air Fuel Control Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AirFuelControlDerate;
                    break;
                case "Data Link Powertrain Protection State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.DataLinkPowertrainProtectionState;
                    break;
                case "Crank State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.CrankState;
                    break;
                case "Engine Stop":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineStop;
                    break;
                case "Shutdown":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.Shutdown;
                    break;
                case "All Speed Governor Application":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AllSpeedGovernorApplication;
                    break;
                case "Constrained Operation":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AlternateTorque;
                    break;
                case "Top2 Speed":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.Top2Speed;
                    break;
                case "Top2 Torque":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.Top2Torque;
                    break;
                case "Top2 Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.Top2Derate;
                    break;
                case "Anti-Theft Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AntiTheftDerate;
                    break;
                case "Ambient Derate State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AmbientDerateState;
                    break;
                case "Coolant Derate State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.CoolantDerateState;
                    break;
                case "Altitude Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AltitudeDerate;
                    break;
                case "Alternator Failure Warning":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AlternatorFailureWarning;
                    break;
                case "AFT Regeneration Active":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.AftertreatmentRegenerationActive;
                    break;
                case "Engine Brake":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineBrakeState;
                    break;
                case "Engine Overspeed":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineOverspeed;
                    break;
                case "PTO":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.PTO;
                    break;
                case "Limp Home":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.LimpHome;
                    break;
                case "High Speed Governor State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.HighSpeedGovernorState;
                    break;
                case "Maximum Throttle":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.MaximumThrottle;
                    break;
                case "Out of Gear":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.OutOfGear;
                    break;
                case "Turbocharger Fuel Control State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TurbochargerFuelControlState;
                    break;
                case "Charge Manager State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.ChargeManagerState;
                    break;
                case "Partial Throttle Limit State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.PartialThrottleLimitState;
                    break;
                case "Setup for Dynamometer":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.SetupForDynamometer;
                    break;
                case "Vehicle Speed Sensor Diagnostic":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.VehicleSpeedSensorDiagnostic;
                    break;
                case "Industrial Engine Speed Cruise Control":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.IndustrialEngineSpeedCruiseControl;
                    break;
                case "Firetruck Governor":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.FiretruckGovernor;
                    break;
                case "Engine Warmup Protection":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineWarmupProtection;
                    break;
                case "Load Based Speed Control":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.LoadBasedSpeedControl;
                    break;
                case "Industrial Auxiliary Speed Governor":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.IndustrialAuxiliarySpeedGovernor;
                    break;
                case "OBD Fueling Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.OBDFuelingDerate;
                    break;
                case "Momentary Engine Override":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.MomentaryEngineOverride;
                    break;
                case "Engine Protection High Fuel Temperature":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineProtectionHighFuelTemp;
                    break;
                case "Data Link Torque Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.DataLinkTorqueDerate;
                    break;
                case "Data Link Speed":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.DataLinkSpeed;
                    break;
                case "Noise Control Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.NoiseControlDerate;
                    break;
                case "Fuel System Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.FuelSystemDerate;
                    break;
                case "Primary / Secondary":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.PrimarySecondary;
                    break;
                case "Powertrain Protection Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.PowertrainProtectionDerate;
                    break;
                case "Vehicle Acceleration Management State":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.VehicleAccelerationMgmtState;
                    break;
                case "Turbocharger Surge Limit":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TurbochargerSurgeLimit;
                    break;
                case "Engine Startup Oil Limit":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineStartupOilLimit;
                    break;
                case "Engine Protection Torque Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.EngineProtectionTorqueDerate;
                    break;
                case "PTO Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.PTODerate;
                    break;
                case "Torque Rate Limit":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TorqueRateLimit;
                    break;
                case "Turbocharger Speed Derate":
                    resultValue = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TurbochargerSpeedDerate;
                    break;
            }

            ProgressText = string.Format(resultValue);
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Each received datapoint has its value and English value refreshed before any check.
            e.Datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.EnglishValue);

            // For the control-air test, ResultDp's status is read on every update, not only when
            // ResultDp itself arrives. Active marks the test as running. The first Inactive or
            // completed value after that re-enables Quit, restores the Start text and shows the
            // description followed by the completed text.
            if (testId == TestIdControlAir && ResultDp != null)
            {
                if (IsActive())
                {
                    testIsRunning = true;
                }
                else if (IsInactive() && testIsRunning == true)
                {
                    testIsRunning = false;
                    QuitTestEnabled = true;
                    StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
                    ProgressText = string.Format(Datapoint.LongDescription + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted);
                }
            }

            // Without an engine-state datapoint there is nothing more to show; one is assigned
            // only in the QS test mode.
            if (engineOpStateDPId == null)
            {
                return;
            }

            if (testId == TestIdVerifyQSTestMode)
            {
                // Only the engine-state datapoint's own updates change the progress text.
                if (e.Datapoint.Id == engineOpStateDPId.Id)
                {
                    GetEngineStateMonitorStatus(e.Datapoint.Value);
                }
            }
        }

        protected override void OnStart()
        {
            // While the button reads Stop it acts as Stop: the stop is logged and OnStop runs
            // instead of a new start.
            if (StartText == Dorvodor.Hds.Plugin.Base.Properties.Resources.Stop)
            {
                this.testResultDescription += Dorvodor.Hds.Plugin.Base.Properties.Resources.TestStopped + Environment.NewLine;
                this.OnStop();
                return;
            }

            // Start is disabled for the run; the success, failure, error and extended-command
            // handlers re-enable it as each one decides.
            StartTestEnabled = false;
            ProgressText = this.GetTestInProgressText();
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }

            this.testResultDescription += Dorvodor.Hds.Plugin.Base.Properties.Resources.TestStarted + Environment.NewLine;
            base.OnStart();
        }

        protected override void OnQuit()
        {
            // A result exists only if Start was pressed at least once, and its log becomes the
            // description. The QS test mode disables Start when the test begins, so for it an
            // entry without a description is still recorded.
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }
            else if (this.testId == TestIdVerifyQSTestMode)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }

            base.OnQuit();
        }

        public override void Cleanup()
        {
            // Detaches the handler added by the start-test message, so no further updates reach
            // this view.
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }

        private string GetTestInProgressText()
        {
            // Test-specific wording while a run is in progress; other ids get the generic
            // in-progress text.
            switch (testId)
            {
                case TestIdFICM:
                    return Properties.Resources.LiftPumpOn;
                case TestIdActuatorTest1:
                    return Properties.Resources.Extended;
                case TestIdActuatorTest2:
                    return Properties.Resources.OpeningValve;
                default:
                    return Dorvodor.Hds.Plugin.Base.Properties.Resources.TestInProgress;
            }
        }

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public override void ParseMessage(string[] fields)
        {
            // Input is accepted again on every incoming message, whatever its command.
            TestAcceptingInput = true;
            // The first field selects the handler; any code not listed goes to the
            // extended-command handler, which parses the same field again.
            switch (Int16.Parse(fields[0]))
            {
                case (Int16)TestCommand.StartTest:
                    HandleStartSpecialTestMessage(fields);
                    break;
                case (Int16)TestCommand.SuccessfulUpdate:
                    HandleUpdateSuccess(fields);
                    break;
                case (Int16)TestCommand.FailureUpdate:
                    HandleUpdateFailure(fields);
                    break;
                case (Int16)TestCommand.SendMessageError:
                    HandleSendMessageError(fields);
                    break;
                case (Int16)TestCommand.EndEngineTest:
                    HandleEndTest();
                    break;
                default:
                    HandleExtendedCommand(fields);
                    break;
            }
        }

        /// <summary>
        /// Handles the start special test message.
        /// </summary>
        /// <param name="subString">The fields.</param>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            // Field layout from index 2: datapoint id, associated parameter count, then test id.
            // Index 1 is not read here.
            int idx = 2;
            uint datapointId = UInt32.Parse(subString[idx++]);
            // Descriptions are loaded so LongDescription is available for result texts and the
            // history entry.
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();

            int numberOfParam = int.Parse(subString[idx++]);
            // testId must be set before SetStatusDatapoints, which picks the engine-state
            // datapoint only in the QS test mode.
            testId = int.Parse(subString[idx++]);

            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            PopulateAssociatedParameters(numberOfParam);
            ShowBusyIndicator = false;
            ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.PressStartToBegin;

            Module.SubscribeDatapoints(DatapointsSubscribed);
            Module.DatapointReceived += Module_DatapointReceived;
            this.SetStatusDatapoints();

            // The QS test mode begins with Start disabled and shows the engine state read at once,
            // before any update arrives.
            if (testId == TestIdVerifyQSTestMode)
            {
                StartTestEnabled = false;

                if (engineOpStateDPId != null)
                {
                    engineOpStateDPId.UpdateAttributes(DatapointAttributes.Value);
                    this.GetEngineStateMonitorStatus(engineOpStateDPId.Value);
                }
            }
        }

        /// <summary>
        /// Handles the update success.
        /// </summary>
        /// <param name="subString">The fields.</param>
        private void HandleUpdateSuccess(string[] subString)
        {
            // The optional result text sits at index 3 and is used only when at least four fields
            // arrived. Otherwise the long description followed by the completed text is shown.
            int idx = 3;
            ShowBusyIndicator = false;
            string resultMessage = string.Empty;

            if (subString.Length >= 4)
            {
                resultMessage = subString[idx++];
            }

            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            // FICM, both actuator tests and control air leave Start as it was so they can be run
            // again; every other test disables Start after success.
            if (testId != TestIdFICM
                && testId != TestIdActuatorTest1
                && testId != TestIdActuatorTest2
                && testId != TestIdControlAir)
            {
                StartTestEnabled = false;
            }

            // Start is made visible again after success, even when it was disabled above.
            StartTestVisible = true;

            if (string.IsNullOrEmpty(resultMessage))
            {
                resultMessage = string.Format(Datapoint.LongDescription + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted);
            }

            ProgressText = resultMessage;
            QuitTestEnabled = true;
            // Each result is appended to the log that OnQuit stores.
            this.testResultDescription += Dorvodor.Hds.Plugin.Base.Properties.Resources.TestResult + ": " + resultMessage + Environment.NewLine;
        }

        /// <summary>
        /// Handles the update failure.
        /// </summary>
        /// <param name="subString">The fields.</param>
        private void HandleUpdateFailure(string[] subString)
        {
            int idx = 2;
            // The failure code is at index 2 and defaults to 0 when that field is missing or
            // empty. For example a three-field message with '14' gives 14, and one with an empty
            // third field gives 0.
            int failureCode = subString.Length > 2 ? string.IsNullOrEmpty(subString[idx]) ? 0 : int.Parse(subString[idx]) : 0;

            string resultMessage = string.Empty;

            ShowBusyIndicator = false;
            // With more than three fields, the message at index 3 is shown. Otherwise, when a
            // result datapoint exists and the code is 94, the message is the fail-status text
            // followed by that datapoint's refreshed value. In every other case it is the long
            // description followed by the failed text.
            if (subString.Length > 3)
            {
                ++idx;
                resultMessage = subString[idx++];
            }
            else
            {
                if (ResultDp != null && failureCode == 94)
                {
                    ResultDp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.EnglishValue);
                    resultMessage = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TestFailStatus + ResultDp.Value;
                }
                else
                {
                    resultMessage = string.Format(Datapoint.LongDescription + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.TestFailed);
                }
            }

            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            this.RaisePropertyChanged(() => StartText);

            ProgressText = resultMessage;
            TestAcceptingInput = true;
            QuitTestEnabled = true;
            // Code 14 hides and disables Start; any other code, such as 0, leaves both on so the
            // test can be retried.
            StartTestEnabled = StartTestVisible = (failureCode == FailureCodeDatapointInvalid) ? false : true;
            this.testResultDescription += Dorvodor.Hds.Plugin.Base.Properties.Resources.TestResult + ": " + resultMessage + Environment.NewLine;
        }

        /// <summary>
        /// Handles the send message error.
        /// </summary>
        /// <param name="subString">The fields.</param>
        private void HandleSendMessageError(string[] subString)
        {
            // Expects at least six fields: command text at 2, message at 3, error code at 4 and
            // icon at 5, which may be empty.
            int idx = 2;
            string commandString = subString[idx++];
            string errorMessage = subString[idx++];

            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.TestUnknownErrorMessage;
            }

            int errorCode = int.Parse(subString[idx++]);
            // An empty icon field defaults to the Error image; otherwise the number is cast to
            // MessageBoxImage as given.
            int buttonType = string.IsNullOrEmpty(subString[idx]) ? (int)System.Windows.MessageBoxImage.Error : int.Parse(subString[idx]);

            // The dialog text is the command, ' : ' and the message, sent through the messenger
            // for the view to show.
            DialogMessage dialog = new DialogMessage(string.Format("{0} : {1}", commandString, errorMessage), null)
            {
                Icon = (System.Windows.MessageBoxImage)buttonType
            };

            Messenger.Default.Send(dialog);

            // The screen is reset so the user can start again or quit.
            ProgressText = errorMessage;
            StartTestEnabled = true;
            StartTestVisible = true;
            ShowBusyIndicator = false;
            TestAcceptingInput = true;
            QuitTestEnabled = true;
            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            this.RaisePropertyChanged(() => StartText);
        }

        /// <summary>
        /// Handles the extended command.
        /// </summary>
        /// <param name="fields">The fields.</param>
        private void HandleExtendedCommand(string[] fields)
        {
            // The code is in field 0 and its single argument in field 1.
            int idx = 0;
            int extendedCommand = int.Parse(fields[idx++]) ;

            switch (extendedCommand)
            {
                case SetStartText:
                    StartText = fields[idx];
                    // Start is enabled only when the new text differs from the Start text. For
                    // example, when the module sets the text to Stop, the button stays clickable,
                    // so OnStart can treat the click as a stop.
                    StartTestEnabled = !(StartText.CompareTo(Dorvodor.Hds.Plugin.Base.Properties.Resources.Start) == 0);
                    break;
                case SetTestProgressText:
                    ProgressText = fields[idx++];
                    break;
                case EnableStart:
                    // Only the value '1' enables Start; any other value disables it.
                    StartTestEnabled = fields[idx] == EnableDisableValue;
                    break;
            }
        }

        /// <summary>
        /// Sets the status datapoints.
        /// </summary>
        private void SetStatusDatapoints()
        {
            // The id constant is cast to int for the lookup. Whether this returns null decides how
            // the engine-state datapoint is chosen below.
            IXvdsDatapoint memeDp = Module.GetDatapoint((int)MiscpuMemeDPId);

            if (ParameterList.Datapoints != null)
            {
                foreach (DatapointModel model in ParameterList.Datapoints)
                {
                    IXvdsDatapoint dp = model.Datapoint;
                    if (!string.IsNullOrEmpty(dp.LongDescription))
                    {
                        // A description ending in 'status' in any case, which includes
                        // 'executionstatus', marks the result datapoint. If several match, the
                        // last one wins, and a match is never also used as the engine-state
                        // datapoint.
                        if (dp.LongDescription.EndsWith("executionstatus", StringComparison.CurrentCultureIgnoreCase)
                           || dp.LongDescription.EndsWith("status", StringComparison.CurrentCultureIgnoreCase))
                        {
                            this.ResultDp = dp;
                            continue;
                        }
                    }

                    if (testId == TestIdVerifyQSTestMode)
                    {
                        // In the QS test mode the engine-state datapoint is set once. It is the
                        // parameter whose id matches the looked-up datapoint, or, when the lookup
                        // returned null, the first parameter that is not a status datapoint.
                        if ((engineOpStateDPId == null && memeDp != null && dp.Id == memeDp.Id)
                        || (engineOpStateDPId == null && memeDp == null))
                        {
                            this.engineOpStateDPId = dp;
                        }
                    }
                }
            }
        }

        protected override void OnPrint()
        {
            // Printing does nothing for this screen; the base print is not called.
            return;
        }

        /// <summary>
        /// Handles the end test.
        /// </summary>
        private void HandleEndTest()
        {
            // End the test by sending this message back
            Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.EndTest));
        }
    }
}
