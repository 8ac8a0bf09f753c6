/*
 * Runs a fuel injector performance test screen. A start-test message names the test datapoint, an
 * injector count and a category whose argument datapoints form a grid of testpoints by injectors.
 * ParseMessage scans the message fields for command codes and dispatches them. The start handler
 * builds the headers and rows, finds a status datapoint and subscribes to module data.
 * Module_DatapointReceived then updates grid cells by id and, while the test is active, turns
 * status values into progress text and button states. OnStart, OnStop, status changes and failed
 * starts append lines to one result description, which Cleanup writes to vehicle history only if
 * OnStart created the result record.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torlalor.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    /// <summary>
    ///     ViewModel for FuelInjectorPerformance Torlalor plugin
    /// </summary>
    public class FuelInjectorPerformanceViewModel : PluginViewModelBase
    {
        #region Globals
        /// <summary>
        /// Located in HandleStartTestMessage as the first subscribed datapoint whose long
        /// description contains "Status". It stays null when none matches, and then status values
        /// are never handled.
        /// </summary>
        private IXvdsDatapoint testStatusDatapoint;
        private ICommand quitTestCommand;
        /// <summary>
        /// Every UpdateTestStatus call sets this before reading it, so the initial value only
        /// matters if it were read earlier.
        /// </summary>
        private bool testAborted = true;
        /// <summary>
        /// Guards the one-time subscription of grid datapoints in OnStart, and tells the receive
        /// handler and Cleanup whether those datapoints are live.
        /// </summary>
        private bool testpointsSubscribed;
        /// <summary>
        /// While false, status datapoint values received from the module are ignored.
        /// RoutineActiveMessage sets it, and stops, aborts and failed starts clear it.
        /// </summary>
        private bool testActive;
        /// <summary>
        /// Grows one line per start, stop, status change or failed start. It begins as null, which
        /// string concatenation treats as empty, so the first += works.
        /// </summary>
        private string testResultDescription;
        /// <summary>
        /// Created on the first OnStart only, so a screen that never started a test writes nothing
        /// to vehicle history in Cleanup.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Constructors
        /// <summary>
        ///     Public constructor
        /// </summary>
        public FuelInjectorPerformanceViewModel()
        {
            InjectorHeaders = new ObservableCollection<string>();
            FuelInjectorRecordModels = new ObservableCollection<FuelInjectorPerformanceRecordModel>();

            // Design-time sample data gives the view designer a filled grid without a connected
            // module.
            if (IsInDesignModeStatic)
            {
                ProgressText = Properties.Resources.InjPerfTestStartMessage;
                // Replaces the empty collection made above with six sample headers, matching the
                // six cells per row added below.
                InjectorHeaders = new ObservableCollection<string> { "Injector 1", "Injector 2", "Injector 3", "Injector 4", "Injector 5", "Injector 6" };
                // Four sample rows, each with six cells showing "50%", giving a 4 by 6 grid like
                // the runtime defaults in ProcessTestArguments.
                for (int f = 0; f < 4; ++f)
                {
                    FuelInjectorPerformanceRecordModel recordModel = new FuelInjectorPerformanceRecordModel
                    {
                        Header = $"Testpoint {f + 1}",
                        DatapointModels = new ObservableCollection<DatapointModel>()
                    };
                    for (int i = 0; i < 6; ++i)
                    {
                        recordModel.DatapointModels.Add(new DatapointModel() { ValueWithUnit = "50%" });
                    }
                    FuelInjectorRecordModels.Add(recordModel);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        ///     Property to bind to test active state
        /// </summary>
        public bool TestActive
        {
            get => testActive;
            // Set raises property change only when the value differs, so bound controls update on
            // real transitions.
            set => Set(ref testActive, value);
        }

        /// <summary>
        ///     Property for the collection of injector headers
        /// </summary>
        public ObservableCollection<string> InjectorHeaders { get; set; }

        /// <summary>
        ///     Property for the collection of fuel injector performance record models
        /// </summary>
        public ObservableCollection<FuelInjectorPerformanceRecordModel> FuelInjectorRecordModels { get; set; }

        /// <summary>
        ///     ICommand Property for quitting the view.
        /// </summary>
        public override ICommand QuitTestCommand => quitTestCommand ?? (quitTestCommand = new RelayCommand(
            () => { OnQuit(); },
            () => TestAcceptingInput && QuitTestEnabled));
        #endregion

        #region Protected Methods
        /// <summary>
        ///     Method to determine if test is able to be started, and call base method.
        ///     Should override to do custom test starting functionality
        /// </summary>
        protected override void OnStart()
        {
            StopTestVisible = true;
            QuitTestEnabled = false;
            TestAcceptingInput = false;

            // Subscribe datapoints on start because description/attribute will not be known at init
            if (!testpointsSubscribed)
            {
                // Flattens every row's cells into one list of their datapoints and subscribes them
                // all in a single call.
                Module.SubscribeDatapoints(FuelInjectorRecordModels.SelectMany(mod => mod.DatapointModels).Select(mod => mod.Datapoint).ToList());
                // Set after subscribing so a later start does not subscribe the same datapoints
                // again.
                testpointsSubscribed = true;
            }

            if (testResult == null)
            {
                // Uses Datapoint.LongDescription, so the start-test message must have been
                // handled, and Datapoint set, before the first OnStart.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            testResultDescription += Base.Properties.Resources.TestStarted + System.Environment.NewLine;

            base.OnStart();
        }

        /// <summary>
        ///     Method to handle stopping the test, and call base method.
        ///     Should override to do custom test stopping functionality
        /// </summary>
        protected override void OnStop()
        {
            // Returns the controls to their idle state so a new run can be started, and restores
            // the start prompt text.
            StartTestVisible = true;
            QuitTestEnabled = true;
            TestAcceptingInput = false;
            TestActive = false;
            ProgressText = Properties.Resources.InjPerfTestStartMessage;

            // Records the manual stop in the history text, alongside any status lines already
            // logged.
            testResultDescription += Base.Properties.Resources.TestResult + ": " + Base.Properties.Resources.TestStopped + System.Environment.NewLine;

            base.OnStop();
        }
        #endregion

        #region Events
        /// <summary>
        ///     Event for handle datapoint receive event
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The dateapoint event arguments</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // The comparison is by reference on the interface, so only the instance stored as
            // testStatusDatapoint matches, and only while the routine is active.
            if (testStatusDatapoint == e.Datapoint && testActive)
            {
                UpdateTestStatus(e.Datapoint.Value);
            }

            // Update testpoint Datapoint Models
            if (testpointsSubscribed)
            {
                // Cells are matched by datapoint id. Only the first matching cell is updated
                // because the loop breaks.
                foreach (var model in FuelInjectorRecordModels.SelectMany(injMod => injMod.DatapointModels))
                {
                    if (model.Id == e.Datapoint.Id)
                    {
                        model.UpdateDatapoint(e.Datapoint);
                        break;
                    }
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        ///     Handles the start test message from HDS
        /// </summary>
        /// <param name="fields">Message fields</param>
        /// <param name="index">The field index</param>
        private void HandleStartTestMessage(string[] fields, ref int index)
        {
            // Skips one field past the command code. With the code at fields[0], i arrives as 1,
            // the id is read from fields[2], the injector count from fields[3], the category from
            // fields[4], and i leaves as 5 for the caller's scan.
            ++index;
            uint id = uint.Parse(fields[index++]);          // Start module packet
            Datapoint = Module.CreateDatapoint(id);
            Datapoint.UpdateDescriptions();

            // Parse data
            int injectorCount = int.Parse(fields[index++]);
            // Category id whose datapoints carry the testpoint count, the injector count and the
            // per-cell testpoint values.
            int testpointsCategory = int.Parse(fields[index++]);

            // The status lookup below searches DatapointsSubscribed, so it runs after this call.
            PopulateAssociatedParameters(injectorCount);

            // Test performance status
            testStatusDatapoint = DatapointsSubscribed.FirstOrDefault(dp => dp.LongDescription.Contains("Status"));
            if (testStatusDatapoint != null)
            {
                // Fetches the current value so the screen can show a status already reported
                // before any live update arrives.
                testStatusDatapoint.UpdateAttributes(DatapointAttributes.Value);
                if (testStatusDatapoint.IsValidValue)
                {
                    UpdateTestStatus(testStatusDatapoint.Value);
                }
                else
                {
                    // An unreadable initial status falls back to the start prompt and leaves the
                    // buttons unchanged.
                    ProgressText = Properties.Resources.InjPerfTestStartMessage;
                }
            }

            // Process test arguments
            ProcessTestArguments(Module.GetCategoryById(testpointsCategory).GetDatapoints());

            Module.DatapointReceived += Module_DatapointReceived;
            // The handler is attached before subscribing, so values sent in response to the
            // subscription are not missed.
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        /// <summary>
        ///     Method to process test argument datapoints
        /// </summary>
        /// <param name="argumentCategoryDatapoints">The argument category datapoints</param>
        private void ProcessTestArguments(IList<IXvdsDatapoint> argumentCategoryDatapoints)
        {
            // Defaults used when the module does not give a valid count.
            int testpointCount = 4;
            int injectorCount = 6;

            foreach (var dp in argumentCategoryDatapoints)
            {
                // Descriptions must be loaded first, because every lookup below matches on
                // LongDescription text.
                dp.UpdateDescriptions();
                dp.UpdateAttributes(DatapointAttributes.Value);
            }

            // First throws if no argument datapoint has the testpoint count text in its
            // description, so the category must contain it. int.Parse throws on a non-integer
            // value.
            IXvdsDatapoint testpointCountDp = argumentCategoryDatapoints.First(dp => dp.LongDescription.Contains(Properties.Resources.TestpointCount));
            if (testpointCountDp.IsValidValue)
            {
                testpointCount = int.Parse(testpointCountDp.Value);
            }
            IXvdsDatapoint injectorCountDp = argumentCategoryDatapoints.First(dp => dp.LongDescription.Contains(Properties.Resources.InjectorCount));
            if (injectorCountDp.IsValidValue)
            {
                injectorCount = int.Parse(injectorCountDp.Value);
            }

            // Datapoints whose description holds the testpoint text are the grid cells, used here
            // only to derive a missing injector count.
            var individualTestpoints = argumentCategoryDatapoints.Where(dp => dp.LongDescription.Contains(Properties.Resources.Testpoint)).ToList();
            if (individualTestpoints.Count > 0 && injectorCount == 0)
            {
                // A reported injector count of zero is replaced by cells per testpoint. For
                // example, 12 testpoint datapoints and 4 testpoints give 12 / 4 = 3 injectors, and
                // integer division drops any remainder.
                injectorCount = individualTestpoints.Count / testpointCount;
            }

            // Create headers for each injector
            for (int i = 0; i < injectorCount; ++i)
            {
                InjectorHeaders.Add($"{Properties.Resources.Injector} {i + 1}");
            }

            // Create records for each testpoint
            for (int testPointIndex = 0; testPointIndex < testpointCount; ++testPointIndex)
            {
                // Each row takes the datapoints whose description contains the testpoint text, a
                // space and the 1-based row number. Cells keep the category's order, so they line
                // up with the headers only if the module lists them by injector.
                var injectorBasedTestpoints = argumentCategoryDatapoints.Where(dp => dp.LongDescription.Contains($"{Properties.Resources.Testpoint} {testPointIndex + 1}")).ToList();
                FuelInjectorRecordModels.Add(new FuelInjectorPerformanceRecordModel
                {
                    Header = $"{Properties.Resources.Testpoint} {testPointIndex + 1}",
                    DatapointModels = new ObservableCollection<DatapointModel>(injectorBasedTestpoints.Select(dp => new DatapointModel(dp)))
                });
            }
        }

        /// <summary>
        ///     Method to update test status
        /// </summary>
        /// <param name="testStatus">Test status</param>
        private void UpdateTestStatus(string testStatus)
        {
            // Update Status Text
            string tempTestStatus;
            // Maps raw status strings from the module to resource text and decides whether the run
            // counts as aborted. Any unlisted status is shown as is and treated as aborted.
            switch (testStatus)
            {
                case "Inactive":
                    tempTestStatus = Properties.Resources.InjPerformanceInactive;
                    testAborted = false;
                    break;
                case "Active":
                    tempTestStatus = $"{Datapoint.LongDescription} " + Base.Properties.Resources.InProgress;
                    testAborted = false;
                    break;
                case "Coolant Temp Low Prohibited":
                    tempTestStatus = Properties.Resources.CoolantTempLowProhibited;
                    testAborted = true;
                    break;
                case "Fuel System Fault Prohibited":
                    tempTestStatus = Properties.Resources.FuelSystemFaultProhibited;
                    testAborted = true;
                    break;
                case "Clutch Switch Prohibited":
                    tempTestStatus = Properties.Resources.ClutchSwitchProhibited;
                    testAborted = true;
                    break;
                case "Vehicle Speed High Prohibited":
                    tempTestStatus = Properties.Resources.VehicleSpeedHighProhibited;
                    testAborted = true;
                    break;
                case "AFT Prohibited":
                    tempTestStatus = Properties.Resources.AftertreatmentProhibited;
                    testAborted = true;
                    break;
                case "Engine Protection Prohibited":
                    tempTestStatus = Properties.Resources.EngineProtectionProhibited;
                    testAborted = true;
                    break;
                case "Brake Switch Prohibited":
                    tempTestStatus = Properties.Resources.BrakeSwitchProhibited;
                    testAborted = true;
                    break;
                case "Acceleration Pedal Prohibited":
                    tempTestStatus = Properties.Resources.AcceleratorPedalProhibited;
                    testAborted = true;
                    break;
                case "Leakage High Aborted":
                    tempTestStatus = Properties.Resources.LeakageHighAborted;
                    testAborted = true;
                    break;
                case "Pressure Stability Aborted":
                    tempTestStatus = Properties.Resources.PressureStabilityAborted;
                    testAborted = true;
                    break;
                case "Engine Speed Low Aborted":
                    tempTestStatus = Properties.Resources.EngineSpeedLowAborted;
                    testAborted = true;
                    break;
                case "Test Complete":
                    tempTestStatus = Properties.Resources.InjPerformanceTestComplete;
                    testAborted = false;
                    break;
                case "Other Test Running Prohibited":
                    tempTestStatus = Properties.Resources.OtherTestRunningProhibited;
                    testAborted = true;
                    break;
                case "Engine Speed High Aborted":
                    tempTestStatus = Properties.Resources.EngineSpeedHighAborted;
                    testAborted = true;
                    break;
                case "PTO Connection Prohibited":
                    tempTestStatus = Properties.Resources.PTOConnectionProhibited;
                    testAborted = true;
                    break;
                case "Parking Brake Prohibited":
                    tempTestStatus = Properties.Resources.ParkingBrakeProhibited;
                    testAborted = true;
                    break;
                case "Gear Engaged Prohibited":
                    tempTestStatus = Properties.Resources.GearEngagedProhibited;
                    testAborted = true;
                    break;
                case "Engine Brake Prohibited":
                    tempTestStatus = Properties.Resources.EngineBrakeProhibited;
                    testAborted = true;
                    break;
                default:
                    tempTestStatus = testStatus;
                    testAborted = true;
                    break;
            }
            ProgressText = tempTestStatus;

            // Aborts and prohibitions end the run: quit is allowed, status handling stops because
            // TestActive is false, and restarting is blocked.
            if (testAborted)
            {
                QuitTestEnabled = true;
                TestActive = false;
                StartTestEnabled = false;
            }
            // Test is complete
            else if (testStatus == Properties.Resources.TestComplete)
            {
                // This branch runs only when the raw status equals the TestComplete resource text.
                // "Active" and "Inactive" leave the buttons as they are.
                StartTestVisible = true;
                StartTestEnabled = true;
                QuitTestEnabled = true;
            }

            // Every status change is logged, including repeats of the same status.
            testResultDescription += Base.Properties.Resources.TestResult + ": " + ProgressText + System.Environment.NewLine;
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///     Main message switch. Determines what each tests method to use is based on the message code of the command
        /// </summary>
        /// <param name="fields">The message fields</param>
        public override void ParseMessage(string[] fields)
        {
            // The index advances only inside the loop: one step per code read here, plus whatever
            // HandleStartTestMessage consumes through ref. Every later field is tried as another
            // command code, and values that are not short integers or match no case are passed
            // over.
            for (int i = 0; i < fields.Length;)
            {
                if (short.TryParse(fields[i++], out short fieldVal))
                {
                    switch ((TestCommand)fieldVal)
                    {
                        case TestCommand.StartTest:
                            HandleStartTestMessage(fields, ref i);
                            break;
                        case TestCommand.RoutineActiveMessage:
                            {
                                // Enables status handling in Module_DatapointReceived and lets the
                                // quit command execute, if quit is also enabled.
                                TestActive = true;
                                TestAcceptingInput = true;
                                break;
                            }
                        case TestCommand.FailedRoutineStart:
                            {
                                // A failed start restores the start button and quit, and records
                                // the failure in the history text.
                                ProgressText = Properties.Resources.RoutineFailedStart;
                                StartTestVisible = true;
                                QuitTestEnabled = true;
                                TestActive = false;
                                TestAcceptingInput = true;
                                testResultDescription += Base.Properties.Resources.TestResult + ": " + ProgressText + System.Environment.NewLine;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        ///     Overrides base class. Unregisters event handlers from message processor and datapoint manager.
        /// </summary>
        public override void Cleanup()
        {
            // testResult exists only after OnStart, so the accumulated description is stored once,
            // at teardown.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            // The handler is detached before the grid datapoints are unsubscribed, so no late
            // value reaches models that are being torn down.
            Module.DatapointReceived -= Module_DatapointReceived;

            if (testpointsSubscribed)
            {
                // Unsubscribe testpoint models
                Module.UnsubscribeDatapoints(FuelInjectorRecordModels.SelectMany(mods => mods.DatapointModels).Select(mod => mod.Datapoint).ToList());
            }

            // Base cleanup runs last, after this class has released its own subscriptions.
            base.Cleanup();
        }
        #endregion
    }
}
