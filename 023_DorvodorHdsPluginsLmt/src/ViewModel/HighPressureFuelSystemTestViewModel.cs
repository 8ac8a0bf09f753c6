/*
 * Runs a high-pressure fuel system test with Start, Stop Engine and Abort commands, live graphs
 * and a results table. Each command disables input, sends its code and stores it in
 * lastCommandSent. The reply handlers take no fields, so they use lastCommandSent to pick the
 * progress text and to decide whether the test is active. The TestStart message creates the status
 * datapoint, takes the results datapoints from a category and subscribes four fast graph
 * datapoints plus the status one. When the status datapoint reports "Complete" after InitiateTest,
 * the results are copied into FuelTestResults on the UI thread after a short delay.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Hds.Plugins.Lmt.Model;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class HighPressureFuelSystemTestViewModel : LmtPluginViewModel
    {
        /// <summary>
        /// UDI values passed to Module.GetDatapoint as Udi for the engine speed and load graph
        /// series.
        /// </summary>
        private const int EngineSpeedUdi = 54;
        private const int EngineLoadUdi = 58;

        private bool testActive;
        private IXvdsModule module;
        /// <summary>
        /// Remembers which command the next UpdateSuccess or UpdateFailure answers; it also gates
        /// result display in Module_DatapointReceived.
        /// </summary>
        private HighPressureFuelSystemTestCommand lastCommandSent;
        private IXvdsDatapoint testDatapoint;
        private IXvdsDatapoint fuelPressureCommanded;
        private IXvdsDatapoint fuelPressureActual;
        private IXvdsDatapoint engineSpeed;
        private IXvdsDatapoint engineLoad;
        /// <summary>
        /// Datapoints of the results category after its first one. ShowResults reads them by
        /// position and needs at least 18.
        /// </summary>
        private List<IXvdsDatapoint> resultsDatapoints = new List<IXvdsDatapoint>();

        #region Constructor(s)

        public HighPressureFuelSystemTestViewModel()
        {
            ProgressText = "Press Start to begin.";
            PluginLiveGraphViewModel = new PluginLiveGraphViewModel();
            FuelTestResults = new HighPressureFuelTestResultsModel();
        }

        #endregion

        #region Command and Parsing

        /// <summary>
        /// Forwards the module to the graph so both use the same one. PluginLiveGraphViewModel is
        /// created in the constructor, so it exists before any assignment here.
        /// </summary>
        public override IXvdsModule Module
        {
            get => module;
            set
            {
                module = value;
                PluginLiveGraphViewModel.Module = value;
            }
        }

        public HighPressureFuelTestResultsModel FuelTestResults { get; private set; }
        
        public PluginLiveGraphViewModel PluginLiveGraphViewModel { get; private set; }

        public bool TestActive
        {
            get => testActive;
            set => Set(ref testActive, value);
        }

        /// <summary>
        /// Start is allowed only when idle with no command pending, and not while
        /// FuelTestResults.ResultsReady is true.
        /// </summary>
        public override ICommand StartTestCommand =>
            new RelayCommand(OnStart, () => TestAcceptingInput && !TestActive && !FuelTestResults.ResultsReady);
        
        /// <summary>
        /// Stop Engine and Abort are only usable while the test runs and no earlier command awaits
        /// a reply.
        /// </summary>
        public ICommand StopEngineCommand => new RelayCommand(OnStopEngine, () => TestAcceptingInput && TestActive);

        public ICommand AbortTestCommand => new RelayCommand(OnAbortTest, () => TestAcceptingInput && TestActive);
        
        /// <summary>
        /// Parse 'Message Type IDs' specific to this plugin
        /// </summary>
        /// <param name="fields">Array of parameters</param>
        public override void ParseMessage(string[] fields)
        {
            int i = 0;
            // Reads message codes one after another across the whole array. Fields that do not
            // parse as numbers and unknown codes are passed over. TestStart advances i past its
            // own fields, while the update handlers consume none.
            while (i < fields.Length)
            {
                int msgType = 0;
                if (int.TryParse(fields[i++], out msgType))
                {
                    switch ((TestCommand)msgType)
                    {
                        case TestCommand.TestStart:
                        {
                            HandleStartSpecialTestMessage(fields, ref i);
                            break;
                        }

                        case TestCommand.UpdateSuccess:
                        {
                            HandleUpdateSuccess();
                            break;
                        }

                        case TestCommand.UpdateFailure:
                        {
                            HandleUpdateFailure();
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        public override void Cleanup()
        {
            // Detaches the handler so the module stops calling into this view model after cleanup.
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }

        protected override void OnStart()
        {
            TestAcceptingInput = false;
            FuelTestResults.ResultsReady = false;
            // The command code is followed by the separator and carries no parameter.
            string strMessage = $"{(short) HighPressureFuelSystemTestCommand.InitiateTest}§";
            Module.SendMessageResponse(0, strMessage);
            lastCommandSent = HighPressureFuelSystemTestCommand.InitiateTest;
        }

        private void OnStopEngine()
        {
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, $"{(short) HighPressureFuelSystemTestCommand.StopEngine}§");
            lastCommandSent = HighPressureFuelSystemTestCommand.StopEngine;
        }

        private void OnAbortTest()
        {
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, $"{(short) HighPressureFuelSystemTestCommand.AbortTest}§");
            lastCommandSent = HighPressureFuelSystemTestCommand.AbortTest;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // All four conditions must hold: it is the test datapoint, its value is valid, the
            // last command was InitiateTest, and the value is exactly "Complete". A completion
            // seen after Stop Engine or Abort therefore shows no results.
            if (e.Datapoint.Id == testDatapoint.Id &&
                e.Datapoint.IsValidValue &&
                lastCommandSent == HighPressureFuelSystemTestCommand.InitiateTest &&
                e.Datapoint.Value == "Complete")
            {
                // Since results datapoints come in quickly, a delay is used to delay the display of results.  Gives time to handle last 'UpdateSuccess'
                ThreadPool.QueueUserWorkItem(obj =>
                {
                    // Sleeping on a pool thread leaves the UI free. ShowResults is then marshalled
                    // to the UI thread because it sets bound properties.
                    Thread.Sleep(150);

                    DispatcherHelper.CheckBeginInvokeOnUI(() => ShowResults(resultsDatapoints));
                });
            }
        }

        private void HandleUpdateFailure()
        {
            switch (lastCommandSent)
            {
                case HighPressureFuelSystemTestCommand.InitiateTest:
                    ProgressText = "Test failed.";
                    break;
                case HighPressureFuelSystemTestCommand.AbortTest:
                    ProgressText = "Test failed to abort.";
                    break;
                case HighPressureFuelSystemTestCommand.StopEngine:
                    ProgressText = "Failed to stop the engine.";
                    break;
            }

            // Whatever command failed, the test is treated as no longer active and input is
            // re-enabled.
            TestActive = false;
            TestAcceptingInput = true;
        }

        private void HandleUpdateSuccess()
        {
            // Only a successful InitiateTest leaves the test active. A successful Stop Engine or
            // Abort ends it, which also disables those two commands.
            TestActive = lastCommandSent == HighPressureFuelSystemTestCommand.InitiateTest;
            TestAcceptingInput = true;
            switch (lastCommandSent)
            {
                case HighPressureFuelSystemTestCommand.InitiateTest:
                    ProgressText =
                        "Test in progress. Fuel pressure will fluctuate rapidly while the test is active. During the final phase of the test, the engine will automatically shut itself down. Results will become available shortly afterwards.";
                    break;
                case HighPressureFuelSystemTestCommand.AbortTest:
                    ProgressText = "Test aborted.";
                    break;
                case HighPressureFuelSystemTestCommand.StopEngine:
                    ProgressText = "Engine Stopped.";
                    break;
            }
        }

        private void ShowResults(List<IXvdsDatapoint> resultsDatapoints)
        {
            ProgressText = "Test completed.";
            TestActive = false;

            foreach (IXvdsDatapoint datapoint in resultsDatapoints)
            {
                datapoint.UpdateAttributes(DatapointAttributes.ValueChange);
            }

            // Results map by position in result and time pairs: build then drop for steps 1 to 4,
            // and only drop for step 5. Fewer than 18 datapoints makes an index throw here.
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
            // Set last, after every value is filled. This also keeps Start disabled until OnStart
            // clears it.
            FuelTestResults.ResultsReady = true;
        }

        private void HandleStartSpecialTestMessage(string[] fields, ref int index)
        {
            // Skip warning type
            index += 1;

            // After the skipped field, the message holds the status datapoint id and then the
            // results category id.
            testDatapoint = Module.CreateDatapoint(uint.Parse(fields[index++]));
            testDatapoint.UpdateAttributes(DatapointAttributes.ValueChange);

            int categoryId = int.Parse(fields[index++]);

            // Skip the primary datapoint
            resultsDatapoints = Module.GetCategoryById(categoryId).GetDatapoints().Skip(1).ToList();

            fuelPressureCommanded = Module.GetDatapoint(1217);
            fuelPressureActual = Module.GetDatapoint(1277);
            engineSpeed = Module.GetDatapoint((Udi) EngineSpeedUdi);
            engineLoad = Module.GetDatapoint((Udi) EngineLoadUdi);

            IXvdsDatapoint[] fastAndDescriptions = {fuelPressureCommanded, fuelPressureActual, engineSpeed, engineLoad};
            foreach (var datapoint in fastAndDescriptions)
            {
                // The graph series need fast updates on every value change, plus their
                // descriptions for labels.
                datapoint.UpdateAttributes(DatapointAttributes.ValueChange | DatapointAttributes.FastUpdateRate);
                datapoint.UpdateDescriptions();
            }

            // The module is subscribed to the four graph datapoints and the status datapoint, but
            // only the first four are graphed.
            DatapointsSubscribed = new List<IXvdsDatapoint>(fastAndDescriptions);
            DatapointsSubscribed.Add(testDatapoint);

            PluginLiveGraphViewModel.DataSeries = fastAndDescriptions.Select(dp => new DatapointModel(dp)).ToList();
            
            Module.SubscribeDatapoints(DatapointsSubscribed);
            // Removing before adding keeps a single handler attached if TestStart arrives more
            // than once.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
        }
    }
}
