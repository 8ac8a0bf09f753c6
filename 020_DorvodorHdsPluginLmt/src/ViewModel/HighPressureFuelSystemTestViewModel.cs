/*
 * Runs a long high-pressure fuel system test. Commands go to the module, and the success or
 * failure replies carry no detail, so lastCommandSent decides what each reply means. A StartTest
 * message chooses the test datapoint, the results category and four live datapoints, which are
 * graphed, subscribed and recorded. Start sends InitiateTest and starts recording; the test counts
 * as complete when the test datapoint reads Complete, and the step results are then read into
 * FuelTestResults. Stop engine and abort end the run, and the description plus any recording is
 * saved to vehicle history on those replies or on Cleanup.
 */
using Dorvodor.Hds.Common.Entities;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.Model;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.Hds.Plugin.Lmt.View;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using CommonServiceLocator;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{

    /// <summary>
    /// This class works similar to the EnumeratedTestPluginMessageHandler except it has a increased amount of commands and a timer to keep checking datapoints to see if the test completed since the test takes a 
    /// long time to complete.  In fact, this test is common for all three DD platforms, which is why the enumeration is pretty big.
    /// </summary>
    public class HighPressureFuelSystemTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// True from a successful InitiateTest reply until results, a stop, an abort or a failed
        /// start. It controls which commands are enabled.
        /// </summary>
        private bool testActive;
        private IXvdsModule module;
        /// <summary>
        /// Success and failure replies do not say which command they answer, so this field decides
        /// how they are handled and whether a Complete reading counts.
        /// </summary>
        private HighPressureFuelSystemTestCommand lastCommandSent;
        private IXvdsDatapoint testDatapoint;
        private IXvdsDatapoint fuelPressureCommanded;
        private IXvdsDatapoint fuelPressureActual;
        private IXvdsDatapoint engineSpeed;
        private IXvdsDatapoint engineLoad;
        /// <summary>
        /// Set on a successful start and cleared only by a failed start. A recording is attached to
        /// the saved result only while it is true.
        /// </summary>
        private bool testStarted;

        #region VehicleHistory
        private IRecordingService recordingService;
        /// <summary>
        /// The recording service's datapoints from before this screen replaced them; Cleanup
        /// restores them.
        /// </summary>
        private IList<IXvdsDatapoint> originalRecordingDatapoints;
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        #endregion

        /// <summary>
        /// Datapoints of the results category that hold the build and drop results and times of each step
        /// </summary>
        private List<IXvdsDatapoint> resultsDatapoints = new List<IXvdsDatapoint>();

        /// <summary>
        /// Sets up the live graph, the results model and the recording service
        /// </summary>
        public HighPressureFuelSystemTestViewModel()
        {
            ProgressText = Base.Properties.Resources.PressStartToBegin;
            PluginLiveGraphViewModel = new PluginLiveGraphViewModel();
            FuelTestResults = new HighPressureFuelTestResultsModel();
            // Resolved once here; every recording step below uses this same instance.
            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();

            if (IsInDesignModeStatic)
            {
                // Designer only, so the results panel shows at design time.
                FuelTestResults.ResultsReady = true;
            }
        }

        #region Properties

        /// <summary>
        /// Contains all of the 4 stepped fuel pressures that are checked
        /// </summary>
        public HighPressureFuelTestResultsModel FuelTestResults { get; private set; }

        /// <summary>
        /// Table view of when test was inprogress
        /// </summary>
        public PluginLiveGraphViewModel PluginLiveGraphViewModel { get; private set; }

        /// <summary>
        /// Way of changing result results -- same as evaluation of commands sent from C# (from HDS/VehicleHistory)
        /// </summary>
        public bool TestActive
        {
            get { return testActive; }
            set { Set(ref testActive, value); }
        }

        /// <summary>
        /// Passes modules to LiveGraph viewmodel -- uses Dorvodor.Xvds specifics
        /// </summary>
        public override IXvdsModule Module
        {
            get { return module; }
            set {
                module = value;
                // Passes the same module to the graph, so both read from it.
                PluginLiveGraphViewModel.Module = value;
            }
        }

        /// <summary>
        /// Command to start -- using MVVM Light and enabling disabled button (a staple in the previous pages all over)
        /// </summary>
        public override ICommand StartTestCommand =>
            new RelayCommand(OnStart,
                () => TestAcceptingInput && !TestActive && !FuelTestResults.ResultsReady);

        /// <summary>
        /// Stop button -- behaves like the ones expected
        /// </summary>
        public ICommand StopEngineCommand =>
            new RelayCommand(OnStopEngine, () => TestAcceptingInput && TestActive);

        /// <summary>
        /// Can abort at any time during test
        /// </summary>
        public ICommand AbortTestCommand =>
            new RelayCommand(OnAbortTest, () => TestAcceptingInput && TestActive);

        #endregion // Properties

        /// <summary>
        /// Parses what was sent over from the message, whether successful, started a test, or there was a failure
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            var index = 0;

            // Unlike the enumerated test, numbers are not checked against TestCommand; unknown
            // values simply match no case. Success and failure consume no fields, so any fields
            // after them are tried as commands in turn.
            while (index < fields.Length)
            {
                if (int.TryParse(fields[index++], out int command))
                {
                    switch ((TestCommand)command)
                    {
                        case TestCommand.StartTest:
                            HandleStartSpecialTestMessage(fields, ref index);
                            break;
                        case TestCommand.UpdateSuccess:
                            HandleUpdateSuccess();
                            break;
                        case TestCommand.UpdateFailure:
                            HandleUpdateFailure();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Best practice to cleanup event handlers to C# and other values that should not be accessed anymore
        /// </summary>
        public override void Cleanup()
        {
            // Detaches the handler that HandleStartSpecialTestMessage attached.
            Module.DatapointReceived -= Module_DatapointReceived;

            // Saves any result still pending. After a completed test this is the only place it is
            // saved, because all three commands are then disabled.
            AddTestResultToVehicleHistory();

            // Restores the recording setup that HandleStartSpecialTestMessage replaced.
            if (originalRecordingDatapoints != null)
            {
                recordingService.Datapoints = originalRecordingDatapoints;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Finally, after all that matters, now we can start a test after infinite number of possible failure input checks and others previously mentioned above.
        /// </summary>
        protected override void OnStart()
        {
            // Needs testDatapoint, so the StartTest message must already have been handled. The
            // result is reused across retries after a failed start, so those failures collect in
            // one result until it is saved.
            if(testResult == null)
            {
                testResult = new VehicleHistoryTestResult(testDatapoint.LongDescription, null);
            }
            // Disables all three commands until the reply arrives.
            TestAcceptingInput = false;
            // Hides the previous results while the new run is in progress.
            FuelTestResults.ResultsReady = false;

            var message = $"{(int)HighPressureFuelSystemTestCommand.InitiateTest}§";
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, message);
            // Set after sending, so the next success or failure reply is read as the answer to
            // InitiateTest.
            lastCommandSent = HighPressureFuelSystemTestCommand.InitiateTest;

            if (testResult != null && !recordingService.IsRecording)
            {
                // Recording starts with the request, before the module confirms. A failed start
                // stops it in HandleUpdateFailure.
                StartRecording();
            }
        }

        /// <summary>
        /// Send the stop engine command down to C#.  The engine has to be stopped in order for a new test to be started correctly.  A fresh engine start is expected as well (depending
        /// on the vehicle it may be a keyed-on value).
        /// </summary>
        private void OnStopEngine()
        {
            TestAcceptingInput = false;

            var message = $"{(int)HighPressureFuelSystemTestCommand.StopEngine}§";
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, message);
            // A success reply to this command ends the test and saves the result in
            // HandleUpdateSuccess.
            lastCommandSent = HighPressureFuelSystemTestCommand.StopEngine;
        }

        /// <summary>
        /// Send an abort datapoint down to XVDS side, abort any test at anytime for hardware/case of emergency
        /// </summary>
        private void OnAbortTest()
        {
            TestAcceptingInput = false;

            var message = $"{(int)HighPressureFuelSystemTestCommand.AbortTest}§";
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, message);
            // Handled like a stop: success saves the result, and failure leaves the test active so
            // abort can be tried again.
            lastCommandSent = HighPressureFuelSystemTestCommand.AbortTest;
        }

        /// <summary>
        /// Has a data value changed on a subscribed datapoint, check to see if the datapoint we were told to check out actually changed its value to say the test is complete.
        /// </summary>
        /// <param name="sender">The datapoint that has sent a change</param>
        /// <param name="e">the event argument information</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // All four conditions must hold. A Complete reading is ignored when it is marked
            // invalid or when the last command was a stop or an abort.
            if (e.Datapoint.Id == testDatapoint.Id &&
                e.Datapoint.IsValidValue &&
                lastCommandSent == HighPressureFuelSystemTestCommand.InitiateTest &&
                e.Datapoint.Value == "Complete")
            {
                // Waits 150 ms on a pool thread, then runs ShowResults on the UI thread.
                // CheckBeginInvokeOnUI runs it directly when already on that thread and otherwise
                // queues it on the dispatcher.
                ThreadPool.QueueUserWorkItem(
                    obj =>
                    {
                        Thread.Sleep(150);
                        DispatcherHelper.CheckBeginInvokeOnUI(() => ShowResults(resultsDatapoints));
                    });
            }
        }

        /// <summary>
        /// Depending on the command sent from C# to begin testing, if failed, turn off flags of TestActive and testStarted
        /// </summary>
        private void HandleUpdateFailure()
        {
            // Only a failed start resets the running flags and stops recording. A failed stop or
            // abort leaves TestActive unchanged, so stop and abort stay available for another try.
            switch (lastCommandSent)
            {
                case HighPressureFuelSystemTestCommand.InitiateTest:
                    TestActive = false;
                    testStarted = false;
                    StopRecording();
                    ProgressText = Base.Properties.Resources.TestFailed;
                    break;

                case HighPressureFuelSystemTestCommand.AbortTest:
                    ProgressText = Base.Properties.Resources.TestFailedToAbort;
                    break;

                case HighPressureFuelSystemTestCommand.StopEngine:
                    ProgressText = Resources.FailedStopEngine;
                    break;
            }

            // Input is re-enabled in every case, and each reply text becomes one line of the saved
            // description.
            TestAcceptingInput = true;
            testResultsDescription += ProgressText + Environment.NewLine;
        }

        /// <summary>
        /// Depending on the command sent from C# to begin testing, if abort sent or test was failed, handle it here.  Depending on the command C# was sent to evaluate, it is handled differently (e.g., handle different messages depending on the situation or test component).
        /// </summary>
        private void HandleUpdateSuccess()
        {
            // TestActive becomes true only after a successful start; a successful stop or abort
            // clears it.
            TestActive = lastCommandSent == HighPressureFuelSystemTestCommand.InitiateTest;
            TestAcceptingInput = true;

            switch (lastCommandSent)
            {
                case HighPressureFuelSystemTestCommand.InitiateTest:
                    testStarted = true;
                    ProgressText = Resources.LongTestInProgress;
                    break;

                case HighPressureFuelSystemTestCommand.AbortTest:
                    ProgressText = Base.Properties.Resources.TestAborted;
                    break;

                case HighPressureFuelSystemTestCommand.StopEngine:
                    ProgressText = Resources.EngineStopped;
                    break;
            }

            testResultsDescription += ProgressText + Environment.NewLine;

            // A stop or an abort ends the session. The result is saved and testResult is reset, so
            // the next Start creates a fresh one.
            if (lastCommandSent != HighPressureFuelSystemTestCommand.InitiateTest)
            {
                AddTestResultToVehicleHistory();
            }
        }

        private void ShowResults(List<IXvdsDatapoint> resultsDatapoints)
        {
            ProgressText = Base.Properties.Resources.TestCompleted;
            // With TestActive false, stop and abort are disabled, and ResultsReady below disables
            // start. From then on only Cleanup saves the result.
            TestActive = false;

            foreach (var datapoint in resultsDatapoints)
            {
                // Each value is refreshed before it is read, because the result datapoints are not
                // in the subscription.
                datapoint.UpdateAttributes(DatapointAttributes.Value);
            }

            // At least 18 datapoints are needed, in a fixed order: build result, build time, drop
            // result and drop time for steps 1 to 4, then drop result and drop time for step 5.
            // Example: index 9 is the step 3 build time (2 × 4 + 1).
            FuelTestResults.Step1BuildResult = resultsDatapoints[0].Value;
            FuelTestResults.Step1BuildTime = resultsDatapoints[1].Value;
            FuelTestResults.Step1DropResult = resultsDatapoints[2].Value;
            FuelTestResults.Step1DropTime = resultsDatapoints[3].Value;
            FuelTestResults.Step2BuildResult = resultsDatapoints[4].Value;
            FuelTestResults.Step2BuildTime = resultsDatapoints[5].Value;
            FuelTestResults.Step2DropResult = resultsDatapoints[6].Value;
            FuelTestResults.Step2DropTime = resultsDatapoints[7].Value;
            FuelTestResults.Step3BuildResult = resultsDatapoints[8].Value;
            FuelTestResults.Step3BuildTime = resultsDatapoints[9].Value;
            FuelTestResults.Step3DropResult = resultsDatapoints[10].Value;
            FuelTestResults.Step3DropTime = resultsDatapoints[11].Value;
            FuelTestResults.Step4BuildResult = resultsDatapoints[12].Value;
            FuelTestResults.Step4BuildTime = resultsDatapoints[13].Value;
            FuelTestResults.Step4DropResult = resultsDatapoints[14].Value;
            FuelTestResults.Step4DropTime = resultsDatapoints[15].Value;
            FuelTestResults.Step5DropResult = resultsDatapoints[16].Value;
            FuelTestResults.Step5DropTime = resultsDatapoints[17].Value;
            FuelTestResults.ResultsReady = true;
        }

        /// <summary>
        /// Handle stat massages sent from C#
        /// </summary>
        /// <param name="fields">C# sent fields</param>
        /// <param name="index">index used to decompose messages</param>
        private void HandleStartSpecialTestMessage(string[] fields, ref int index)
        {
            // Layout after the command: device type (skipped), test datapoint id, results category
            // id.
            index++; // Device Type
            testDatapoint = Module.CreateDatapoint(uint.Parse(fields[index++]));
            // Reads the current value once, before any subscription update arrives.
            testDatapoint.UpdateAttributes(DatapointAttributes.Value);
            testDatapoint.UpdateDescriptions();

            var category = int.Parse(fields[index++]);
            // Skip(1) drops the category's first datapoint. The rest must be in the order that
            // ShowResults reads them.
            resultsDatapoints = Module.GetCategoryById(category).GetDatapoints().Skip(1).ToList();

            fuelPressureCommanded = Module.GetDatapoint(1217);
            fuelPressureActual = Module.GetDatapoint(1277);
            engineSpeed = Module.GetDatapoint((Udi)54);
            engineLoad = Module.GetDatapoint((Udi)58);
            // These four feed the graph, the subscription and the recording.
            var datapoints = new[] {fuelPressureCommanded, fuelPressureActual, engineSpeed, engineLoad};

            foreach (var datapoint in datapoints)
            {
                // Live datapoint
                datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Description);
                datapoint.UpdateDescriptions();
            }

            // A new list, so adding testDatapoint below leaves the array given to the graph and
            // the recording service unchanged. testDatapoint is subscribed only to detect
            // completion.
            DatapointsSubscribed = new List<IXvdsDatapoint>(datapoints);

            DatapointsSubscribed.Add(testDatapoint);

            PluginLiveGraphViewModel.DataSeries = datapoints.Select(dp => new DatapointModel(dp)).ToList();
            Module.SubscribeDatapoints(DatapointsSubscribed);

            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;

            #region Vehicle History
            // Kept so that Cleanup can restore it. The recording then covers only the four live
            // datapoints.
            if (originalRecordingDatapoints == null)
            {
                originalRecordingDatapoints = recordingService.Datapoints;
            }
            recordingService.Datapoints = datapoints;
            #endregion
        }

        /// <summary>
        /// Recording any parameters updates by the datapoints during the time a test was started all the way to the end (including aborts and any message sent to C#).
        /// </summary>
        private void StartRecording()
        {
            // We only activate the recording on certain tests, so this function acts like a gateway.
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                // The null-conditional makes a null list count as empty, so no recording starts
                // without datapoints.
                recordingService.StartRecording(StartRecordingReason.User);
            }
        }

        /// <summary>
        /// We cannot determine the length of a test, so just end it when the tests have stopped.
        /// </summary>
        private void StopRecording()
        {
            // Does nothing when not recording, so it can be called from several end paths.
            if (recordingService.IsRecording)
            {
                recordingService.StopRecording();
            }
        }

        /// <summary>
        /// Stores the test result, with its recording when the test was started, in the vehicle history.
        /// </summary>
        private void AddTestResultToVehicleHistory()
        {
            // Does nothing when no result is pending, so Cleanup after a stop or abort has saved
            // the result does not store it twice.
            if (testResult != null)
            {
                // Stopped first, so the file name and ElapsedTime below are read after the
                // recording ends.
                StopRecording();

                testResult.ResultDescription = testResultsDescription;

                // A recording is attached only if the module confirmed a start; a run that failed
                // to start saves its text alone.
                if (recordingService.Datapoints?.Count > 0 && testStarted)
                {
                    // ElapsedTime is taken as milliseconds.
                    testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName(),
                        TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                }

                var vehicleHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                vehicleHistoryStorage.AddTestResult(testResult);

                // Both are reset so the next Start begins a new result with an empty description.
                testResultsDescription = string.Empty;

                this.testResult = null;
            }
        }
    }
}
