/*
 * Runs one guided engine test that a start message from the module selects. It builds graph
 * datapoints from the message and picks a display: a two-series live graph with fixed ranges for
 * oil pressure, an engine-speed versus boost XY plot for the boost drive, or per-datapoint ranges
 * for anything else. Incoming datapoint values start a stopwatch, and a 200 ms timer turns its
 * elapsed time into countdown text. Success, failure, stop and abort each add a line to a running
 * description. Cleanup stores that description as one vehicle history entry, with the recording
 * for the fuel pressure test, and then gives the recording service back its original datapoint
 * list.
 */
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torronix.Entities;
using Dorvodor.Hds.Plugin.Torronix.Model;
using Dorvodor.Hds.Plugin.Torronix.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    /// <summary>
    /// MonitorView Model for Test Datapoints
    /// </summary>
    public class MonitorTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Set from the start message; the display choice, the countdown rules, sample handling and
        /// recording all branch on it.
        /// </summary>
        private TorronixProceduralTestId testID;

        /// <summary>
        /// The timer only refreshes the countdown text, while the stopwatch holds the test time.
        /// Incoming engine speed samples start the stopwatch; the timer does not.
        /// </summary>
        private System.Timers.Timer countdownTimer;
        private Stopwatch countdownStopwatch;

        private bool countdownVisible;
        /// <summary>
        /// Countdown length in milliseconds: 10000 for oil pressure, 50000 for the boost drive.
        /// </summary>
        private int countdownStartVal;
        private string countdownValue;
        /// <summary>
        /// Collects one line per outcome (stopped, completed, failed, aborted); it is copied into
        /// the history result and emptied once that result is stored.
        /// </summary>
        private string testResultsDescription;

        private bool customGraphVisible;
        private bool testActive;
        private bool abortTestVisible;
        private bool resetTestVisible;

        //value for boost pressure drive test
        private double lastParsedEngineSpeed;

        //custom graph for boost pressure drive test
        private CustomGraphModel customGraphModel;

        //Commands

        private ICommand resetTestCommand;
        private ICommand abortTestCommand;
        /// <summary>
        /// Created on the first start message or OnStart and reused for later runs, so Cleanup
        /// stores a single entry holding every outcome line.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        private IRecordingService recordingService;
        /// <summary>
        /// Only the fuel pressure test sets this flag; the saved list is put back in Cleanup after
        /// the recording has been attached to the result.
        /// </summary>
        private bool includeRecordingInTestResult;
        private IList<IXvdsDatapoint> originalRecordingDatapoints;

        public MonitorTestViewModel() : base()
        {
            // No synchronizing object is set, so Elapsed is raised on a thread-pool thread; each
            // tick recomputes the text from the stopwatch.
            countdownTimer = new System.Timers.Timer(200); //Set up the timer for 200 msecs
            countdownStopwatch = new Stopwatch();

            countdownTimer.Elapsed += new System.Timers.ElapsedEventHandler(CountdownTimer_Elapsed);

            PluginLiveGraphViewModel = new PluginLiveGraphViewModel();

            // Resolved once and used to swap datapoints, start and stop recording, and read the
            // file name and elapsed time.
            this.recordingService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        #region Properties

        /// <summary>
        /// if there is a current test running
        /// </summary>
        public bool TestActive
        {
            get { return testActive; }
            set
            {
                if (Set(ref testActive, value))
                {
                    // Stop and reset controls show only while the boost pressure drive is running,
                    // and they hide again when TestActive goes false.
                    StopTestVisible = testActive && testID == TorronixProceduralTestId.TorronixBoostPressureTestDrive;
                    ResetTestVisible = testActive && testID == TorronixProceduralTestId.TorronixBoostPressureTestDrive;
                }
            }
        }


        /// <summary>
        /// if the reset is visible for the boost pressure test
        /// </summary>
        public bool ResetTestVisible
        {
            get { return resetTestVisible; }
            set { Set(ref resetTestVisible, value); }
        }

        /// <summary>
        /// if the countdown is visible for the oil pressure or boost pressure test
        /// </summary>
        public bool CountdownVisible
        {
            get { return countdownVisible; }
            set { Set(ref countdownVisible, value);  }
        }

        public string CountdownValue
        {
            get { return countdownValue; }
            set { Set(ref countdownValue, value); }
        }

        public bool CustomGraphVisible
        {
            get { return customGraphVisible; }
            set { Set(ref customGraphVisible, value); }
        }

        public CustomGraphModel CustomGraphModel
        {
            get { return customGraphModel; }
            set { Set(ref customGraphModel, value); }
        }

        /// <summary>
        /// if the abort is visible
        /// </summary>
        public bool AbortTestVisible
        {
            get { return abortTestVisible; }
            set { Set(ref abortTestVisible, value); }
        }

        /// <summary>
        /// LiveGraph viewmodel containing the graph plotting information
        /// </summary>
        public PluginLiveGraphViewModel PluginLiveGraphViewModel { get; private set; }

        /// <summary>
        /// the XVDS module associated with the ViewModel
        /// </summary>
        public override IXvdsModule Module 
        {
            get
            {
                return base.Module;
            }
            set
            {
                // The live graph view model receives the same module, so the graph and this view
                // model read datapoints from one source.
                PluginLiveGraphViewModel.Module = value;
                base.Module = value;
            }
        }

        #endregion

        #region Commands

        public ICommand ResetTestCommand => resetTestCommand ?? (resetTestCommand = new RelayCommand(OnReset));

        public ICommand AbortTestCommand => abortTestCommand ?? (abortTestCommand = new RelayCommand(OnAbort));

        private void OnAbort()
        {
            // Abort only records the text, raises the module's abort flag and hides the abort
            // control; TestActive, the timer and the stopwatch are left untouched here.
            testResultsDescription += BaseResources.TestAborted + Environment.NewLine;
           
            Module.SetAbortFlag(true);

            AbortTestVisible = false;
        }

        private void OnReset() //Reset visibility properties of countdown graph, abort/start test, status bar
        {
            // Clearing the last plotted speed lets the boost plot accept samples from the bottom
            // of its range again.
            lastParsedEngineSpeed = 0;

            if (CustomGraphVisible)
            {
                CustomGraphModel.DataSeries.Clear();
            }
            else
            {
                PluginLiveGraphViewModel.Restart();
            }
            
            if (CountdownVisible)
            {
                // Resetting zeroes the stopwatch and leaves it stopped; the countdown restarts at
                // full length when the next qualifying engine speed sample starts it.
                countdownStopwatch.Reset();
                countdownTimer.Start();
            }
        }

        #endregion

        #region Methods

        public override void Cleanup()
        {
            if (countdownTimer != null)
            {
                countdownTimer.Dispose();
            }

            // The recording is stopped before the entry is built, so the file name and elapsed
            // time read from the service are final. The original list is restored only after the
            // call because the recording is attached only while the service's list is non-empty.
            if(includeRecordingInTestResult && recordingService.IsRecording)
            {
                StopRecording();

                AddTestResultToVehicleHistory(true);

                //set the recording service datapoints back to original after adding test result
                recordingService.Datapoints = originalRecordingDatapoints;
            }
            else
            {
                AddTestResultToVehicleHistory(false);

                if (includeRecordingInTestResult)
                {
                    recordingService.Datapoints = originalRecordingDatapoints;
                }
            }

            // After this, samples no longer reach this instance.
            Module.DatapointReceived -= Module_DatapointReceived;

            base.Cleanup();
        }

        public override void ParseMessage(string[] fields)
        {
            // fields[0] is the command number. idx is left at 1 and each handler pre-increments,
            // so the handlers read from fields[2] on. A non-numeric command, or one not listed, is
            // ignored.
            int idx = 0;
            int test;
            if (int.TryParse(fields[idx++], out test))
            {
                switch((TestCommand)test)
                {
                    case TestCommand.TestCommandStartProc:
                        HandleStartTestMessage(fields, ref idx);
                        break;
                    case TestCommand.TestCommandSuccessfulUpdate:
                        HandleUpdateSuccess(fields, ref idx);
                        break;
                    case TestCommand.TestCommandRequestFailed:
                        HandleUpdateFailure(fields, ref idx);
                        break;
                }
            }
        }

        private void CountdownTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) //Timer for all test countdowns
        {
            // Once elapsed time passes the countdown length, the display is pinned at 0 and both
            // the timer and the stopwatch stop.
            if (countdownStopwatch.ElapsedMilliseconds > countdownStartVal)
            {
                CountdownValue = "0 sec"; //Display 0 seconds on countdown for the rest of the countdownStartVal time
                countdownStopwatch.Reset();
                countdownTimer.Stop();
                return;
            }
            // Integer division truncates. With 10000 ms and 3400 ms elapsed, delta is 6600 and the
            // text reads 6 sec. Before the stopwatch starts, it reads the full 10 sec.
            long delta = countdownStartVal - countdownStopwatch.ElapsedMilliseconds;
            CountdownValue = string.Format("{0:d} sec", delta / 1000);

        }

        private void HandleStartTestMessage(string[] fields, ref int fieldIndex)
        {
            // Layout read by position: fields[2] is the datapoint id, fields[3] the position,
            // fields[4] the test id, and fields[5] onward the graph datapoints.
            uint datapointId = uint.Parse(fields[++fieldIndex]);

            Datapoint = this.Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();

            int position = int.Parse(fields[++fieldIndex]);

            // testID has to be set before CollectGraphDPs runs, because that method branches on
            // it.
            testID = (TorronixProceduralTestId)int.Parse(fields[++fieldIndex]);

            // ToList runs the lazy iterator once here, so the datapoints are created a single time
            // and can be indexed.
            List<IXvdsDatapoint> graphDatapoints = CollectGraphDPs(fields, ++fieldIndex).ToList();

            //clear graph -- we now populate into this list the graph parameters we wish to use

            PluginLiveGraphViewModel.DataSeries = new List<DatapointModel>();

            //check test for specific display and calculations required, default will use normal Datapoint2 graph plot method
            if (testID == TorronixProceduralTestId.TorronixOilPressureTest)
            {
                CountdownVisible = true;
                countdownStartVal = 10000;//10000 msecs / 10 secs

                // At least two collected datapoints are needed. They are added in reverse, so
                // series 1 is the first collected datapoint. Ranges pair by index: 0 to 40 for
                // series 0 and 0 to 250 for series 1.
                PluginLiveGraphViewModel.DataSeries = new List<DatapointModel>()
                    {
                        new DatapointModel(graphDatapoints[1]),
                        new DatapointModel(graphDatapoints[0])
                };

                PluginLiveGraphViewModel.DataSeriesRanges = new List<SciChart.Data.Model.DoubleRange>()
                    {
                        new SciChart.Data.Model.DoubleRange(0, 40),
                        new SciChart.Data.Model.DoubleRange(0, 250)
                };

                // This is the only branch that adds the graph datapoints to DatapointsSubscribed
                // directly.
                DatapointsSubscribed.AddRange(graphDatapoints);

            }
            else if (testID == TorronixProceduralTestId.TorronixBoostPressureTestDrive)
            {
                CountdownVisible = true;
                countdownStartVal = 50000; //50000 msecs / 50 secs

                // At least two datapoints are needed. The first is plotted on Y with a fixed 0 to
                // 40 range, the second on X with 500 to 2500.
                CustomGraphModel = new CustomGraphModel()
                {
                    YDatapointModel = new DatapointModel(graphDatapoints[0]),
                    YVisibleRange = new SciChart.Data.Model.DoubleRange(0, 40), //fixed y range
                    XDatapointModel = new DatapointModel(graphDatapoints[1]),
                    XVisibleRange = new SciChart.Data.Model.DoubleRange(500, 2500), //fixed x range
                    DataSeries = new SciChart.Charting.Model.DataSeries.XyDataSeries<double, double>()
                };
                CustomGraphVisible = true;

                
                PopulateAssociatedParameters(position);

            }
            else
            {
                PluginLiveGraphViewModel.DataSeriesRanges = new List<SciChart.Data.Model.DoubleRange>();

                foreach (IXvdsDatapoint graphDatapoint in graphDatapoints)
                {
                    DatapointModel datapointModel = new DatapointModel(graphDatapoint);
                    // A range stays null when either limit fails to parse, but it is still added
                    // so that DataSeriesRanges stays aligned with DataSeries by index.
                    SciChart.Data.Model.DoubleRange doubleRange = null;

                    double minVal, maxVal;
                    if (double.TryParse(graphDatapoint.MinimumValue, out minVal) && double.TryParse(graphDatapoint.MaximumValue, out maxVal))
                    {
                        doubleRange = new SciChart.Data.Model.DoubleRange(minVal, maxVal);
                    }

                    PluginLiveGraphViewModel.DataSeries.Add(datapointModel);
                    PluginLiveGraphViewModel.DataSeriesRanges.Add(doubleRange);
                }
            }

            UpdateDisplayText();

            // Cleanup removes this handler.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;

            Module.SubscribeDatapoints(DatapointsSubscribed);

            // Tests with a countdown stay inactive until OnStart; other tests become active as
            // soon as they are set up.
            if (!CountdownVisible)
            {
                TestActive = true;
            }

            //start recording (if any datapoints are valid to record and not already recording) for any vehicle history test results
            if (testID == TorronixProceduralTestId.TorronixFuelPressure)
            {
                // The service's datapoint list is replaced with this test's graph datapoints; the
                // original list is kept for Cleanup to restore.
                includeRecordingInTestResult = true;
                originalRecordingDatapoints = this.recordingService.Datapoints;
                recordingService.Datapoints = graphDatapoints;
                StartRecording();
            }

            // add a test result for VH.

            if(testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void HandleUpdateSuccess(string[] fields, ref int fieldIndex)
        {
            // Ends the run on the module's success report. fieldIndex is then reset to 2 whatever
            // the caller passed, because this layout is read by position.
            TestAcceptingInput = true;
            AbortTestVisible = false;
            StartTestVisible = false;
            StartTestEnabled = false;
            TestActive = false;
            //stop any ongoing tests
            fieldIndex = 2;

            // When present, field 2 must be numeric because int.Parse throws otherwise, and its
            // value is discarded. Field 3, if present, becomes the progress text.
            if (fieldIndex < fields.Length)
            {
                //ignore 'success' states for torronix
                int.Parse(fields[fieldIndex++]);
            }

            if (fieldIndex < fields.Length)
                ProgressText = fields[fieldIndex++];
            else
                ProgressText = $"{Datapoint.LongDescription} {BaseResources.TestCompleted}"; //need this for oil pressure test (save datastream will complete test)

            // The graph is paused, not cleared, so the final curve stays on screen.
            PluginLiveGraphViewModel.Pause();

            testResultsDescription += $"{ProgressText}{Environment.NewLine}";
        }

        private void HandleUpdateFailure(string[] fields, ref int fieldIndex)
        {
            TestAcceptingInput = true;
            // With more than three fields, fields[3] is the text; if that is empty and fields[2]
            // parses to 0x004E, the aborted text is used instead. With three fields or fewer, the
            // generic failed text is used.
            fieldIndex = 2;
            if(fields.Length > 3)
            {
                ++fieldIndex;
                ProgressText = fields[fieldIndex++];
            
                int abortStateFlag;
                if (string.IsNullOrEmpty(ProgressText) && int.TryParse(fields[2], out abortStateFlag) && abortStateFlag == 0x004E) //PROCEDURE_ABORTED
                {
                    ProgressText = BaseResources.TestAborted;
                }
            }
            else
            {
                ProgressText = BaseResources.TestFailed;
            }

            // OnStop adds its own stopped line first, so the description reads the stopped line
            // followed by the failure text.
            OnStop();

            testResultsDescription += $"{ProgressText}{Environment.NewLine}";
        }

        void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e) //Read datapoint value from Xvds
        {
            // Samples count only while TestActive, so nothing is plotted or timed before OnStart
            // or after OnStop.
            if (testID == TorronixProceduralTestId.TorronixBoostPressureTestDrive && TestActive)
            {
                ParseBoostPressureTestDatapoint(e.Datapoint);
            }
            else if (testID == TorronixProceduralTestId.TorronixOilPressureTest && TestActive &&
                    PluginLiveGraphViewModel.DataSeries != null && PluginLiveGraphViewModel.DataSeries.Count > 1 && e.Datapoint.Id == PluginLiveGraphViewModel.DataSeries[1].Id)
            {
                // For oil pressure, only the second graph series is watched. Its first positive
                // value starts the countdown, and later samples change nothing while the stopwatch
                // runs.
                double engineSpeed;
                //Start countdown, if the value is > 0 and the stopwatch isn't already running
                if(double.TryParse(e.Datapoint.Value, out engineSpeed) && engineSpeed > 0 && countdownStopwatch.IsRunning == false)
                {
                    countdownStopwatch.Start();
                }
            }
        }

        private void ParseBoostPressureTestDatapoint(IXvdsDatapoint datapoint)
        {
            double xValue, yValue;
                        
            // Only an X (engine speed) sample adds a point, paired with the last Y value stored; a
            // Y sample only updates the stored Y datapoint.
            if (datapoint.Id == CustomGraphModel.XDatapointModel.Id && 
                double.TryParse(datapoint.Value, out xValue) &&                
                double.TryParse(CustomGraphModel.YDatapointModel.Datapoint.Value, out yValue))
            {
                //check the x / engine speed is within the standard operating limits otherwise the graph will go too low / high / odd.

                if(xValue >= 650 && xValue < 1800 )
                {
                    //check that the x value shows increase, we dont want to plot anything more when engine speed is decreasing after a drive.
                    if (xValue > lastParsedEngineSpeed)
                    {
                        //checkin x value between limits for the tests start time.
                        if(xValue > 1000 && countdownStopwatch.IsRunning == false)
                        {
                            //start countdown if within these limits.
                            countdownStopwatch.Start();
                        }
                        
                        // Trace: with 1300 last plotted, 1250 is neither plotted nor stops
                        // anything, while 1190 is more than 100 below and stops the stopwatch.
                        // That freezes the countdown, since the timer keeps reading the same
                        // elapsed time.
                        CustomGraphModel.DataSeries.Append(xValue, yValue);
                        
                        lastParsedEngineSpeed = xValue;
                    }
                    //stop the stopwatch when engine speed falls more than 100 below the last plotted value (past point of max boost)
                    else if(xValue < lastParsedEngineSpeed - 100)
                    {
                        if(countdownStopwatch.IsRunning)
                        {
                            countdownStopwatch.Stop();
                        }                        
                    }                    
                }

                // The X model is updated for every X sample, including samples outside 650 to 1800
                // that are not plotted.
                CustomGraphModel.XDatapointModel.UpdateDatapoint(datapoint);
            }
            else if(datapoint.Id == CustomGraphModel.YDatapointModel.Id)
            {
                
                CustomGraphModel.YDatapointModel.UpdateDatapoint(datapoint);

            }

        }

        protected override void OnStart()
        {
            // Clears the text and starts the timer, but the stopwatch stays at zero until a
            // qualifying engine speed sample starts it.
            CountdownValue = string.Empty;
            countdownStopwatch.Reset();
            countdownTimer.Start();

            TestActive = true;

            if (CustomGraphVisible)
            {
                CustomGraphModel.DataSeries.Clear();
            }

            if (testID == TorronixProceduralTestId.TorronixOilPressureTest)
            {
                TestAcceptingInput = false;
                ProgressText = Resources.CrankUntilTimerReachesZero;

                // Tells the module to go ahead with the oil pressure test; abort is shown and
                // start is disabled while the engine is cranked.
                Module.SendMessageResponse(0, $"{(int)TestCommand.START_TEST}§0");
                AbortTestVisible = true;
                StartTestEnabled = false;
                OnHidePreconditions();
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        protected override void OnStop()
        {
            // Stops the timer and freezes the stopwatch without resetting it, so the countdown
            // text keeps its last value.
            lastParsedEngineSpeed = 0;
            TestActive = false;
            countdownTimer.Stop();
            countdownStopwatch.Stop();
            testResultsDescription += $"{BaseResources.TestStopped}{Environment.NewLine}";
        }

        private IEnumerable<IXvdsDatapoint> CollectGraphDPs(string[] fields, int fieldIndex)
        {
            // Lazy iterator. For oil pressure, fields[fieldIndex] is a category id and the
            // category's datapoints with the requested attributes are returned. Otherwise every
            // remaining field is a datapoint id, and ids the module cannot create are skipped.
            if (testID == TorronixProceduralTestId.TorronixOilPressureTest)
            {
                IXvdsCategory category = Module.GetCategoryById(int.Parse(fields[fieldIndex]));

                foreach (IXvdsDatapoint d in category.GetDatapoints(DatapointAttributes.ValueWithUnits))
                {
                    d.UpdateDescriptions();
                    yield return d;
                }
            }
            else
            {
                while (fieldIndex < fields.Length)
                {
                    // A non-numeric remaining field makes uint.Parse throw during enumeration,
                    // which happens inside ToList in HandleStartTestMessage.
                    uint dpId = uint.Parse(fields[fieldIndex]);
                    IXvdsDatapoint d = Module.CreateDatapoint(dpId);

                    if (d != null)
                    {
                        d.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                        d.UpdateDescriptions();
                        yield return d;
                    }

                    ++fieldIndex;
                }
            }
        }

        private void UpdateDisplayText()
        {
            // Tests other than fuel pressure and oil pressure keep the current progress text.
            switch (testID)
            {
                case TorronixProceduralTestId.TorronixFuelPressure:
                    ProgressText = Resources.FuelPressureTestPrompt;
                    break;

                case TorronixProceduralTestId.TorronixOilPressureTest:
                    ProgressText = Resources.OilPressureTestInstruction;
                    break;
            }
        }        

        private void StartRecording()
        {
            // Starts only with a non-empty datapoint list and no recording already running; when
            // nothing starts, Cleanup's IsRecording check skips the recording branch.
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                this.recordingService.StartRecording(StartRecordingReason.Test);
            }
        }

        private void StopRecording()
        {
            if (recordingService.IsRecording)
            {
                this.recordingService.StopRecording();
            }
        }

        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            //in some cases the OnQuit may be triggered by the user pressing back / home button without the test ever actually being run. 
            //we check for a valid test result / new recording before adding to vehicle history.

            if (testResult != null)
            {
                // Assigning the string copies its reference, so emptying the field afterwards
                // leaves the stored description unchanged.
                testResult.ResultDescription = testResultsDescription;

                if (includeRecording)
                {
                    // The recording is attached only while the service still holds datapoints,
                    // which is why Cleanup restores the original list only after this call.
                    if (this.recordingService.Datapoints?.Count > 0)
                    {
                        testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName(),
                            TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                    }
                }
                var vhStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();

                vhStorage.AddTestResult(testResult);

                testResultsDescription = string.Empty; //1 test result added, reset everything
            }
        }

       

        #endregion
    }
}
