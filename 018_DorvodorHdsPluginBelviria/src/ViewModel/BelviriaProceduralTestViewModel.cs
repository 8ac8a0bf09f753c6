/*
 * Drives procedural and on/off actuator tests as a small state machine keyed on the Start button's
 * label. A 201 message binds the datapoint, category and test id, and subscribes the associated
 * datapoints into the recording service. 206 and 217 messages set the progress text, the button
 * label and Quit, and add lines to the result text. OnStart sends Start, Stop or Continue
 * depending on the label. Recordable tests record from Start until a completing status and are
 * then saved to vehicle history; other tests save their text on quit.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Belviria.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Resources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Belviria.ViewModel
{
    /// <summary>
    /// A ViewModel that can be used for Procedural and On/Off tests.
    /// </summary>
    public class BelviriaProceduralTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Shared recording service. Its Datapoints list is replaced while the test is bound and
        /// restored in Cleanup.
        /// </summary>
        private readonly IRecordingService recordingService;
        /// <summary>
        /// Holds its default value until a 201 message binds a datapoint. Several handlers branch
        /// on it.
        /// </summary>
        private ProceduralTestId testId;
        private int categoryId;
        private string? testResultsDescription;
        private VehicleHistoryTestResult? testResult;
        /// <summary>
        /// Tracks whether DatapointsSubscribed is subscribed, so the turbocharger test can
        /// resubscribe after EndRecording unsubscribed it.
        /// </summary>
        private bool datapointsAreSubscribed;
        private IList<IXvdsDatapoint>? originalRecordingDatapoints;
        private bool isTestRecordable;
        /// <summary>
        /// Cancels the atomizer test's delayed Stop when the test is cleaned up first.
        /// </summary>
        private CancellationTokenSource? autoStopCancellation;

        public BelviriaProceduralTestViewModel() : base()
        {
            // Start begins enabled with the Start label, which OnStart reads to decide which
            // command to send.
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;

            StartText = Resources.Start;
            ProgressText = Resources.PressStartToBegin;

            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        /// <summary>
        /// Parses a message for start, update succss, and update failed.
        /// </summary>
        /// <param name="fields">The fields to parse.</param>
        public override void ParseMessage(string[] fields)
        {
            // Only fields[0] is read as the message type, so each call handles a single message.
            if (short.TryParse(fields[0], out short messageType))
            {
                switch (messageType)
                {
                    case 201:
                        HandleStartSpecialTestMessage(fields);
                        break;
                    case 206:
                        HandleUpdateSuccess(fields);
                        break;
                    case 217:
                        HandleUpdateFailure(fields);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles a START SPECIAL TEST message received from the truck.
        /// </summary>
        /// <param name="subString"></param>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            if (subString.Length < 1)
            {
                return;
            }

            // Expected layout is [2] datapoint UDI, [3] category and [4] procedural test id;
            // fields [0] and [1] are not read here.
            int index = 2;
            Datapoint = Module.CreateDatapoint(uint.Parse(subString[index++]));
            // The category, test id and subscription are set only when the datapoint is created;
            // otherwise testId keeps its previous value.
            if (Datapoint != null)
            {
                Datapoint.UpdateDescriptions();

                categoryId = int.Parse(subString[index++]);
                testId = (ProceduralTestId)int.Parse(subString[index]);
                isTestRecordable = IsTestRecordable(testId);
                GetAssociatedParameters();

                // ??= keeps the first result object if a later 201 message arrives.
                testResult ??= new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        /// <summary>
        /// Only these two test ids record live data and save when the recording ends; other tests
        /// save only their text on quit.
        /// </summary>
        private bool IsTestRecordable(ProceduralTestId testId)
        {
            if (testId == ProceduralTestId.FuelLeakCheck || testId == ProceduralTestId.TurbochargerTest)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles an update success message received from the truck.
        /// </summary>
        /// <param name="subString"></param>
        private void HandleUpdateSuccess(string[] subString)
        {
            // Layout is [2] status code, plus [3] status text when there are at least four fields.
            // A missing status counts as 0. Example: [206, a, 3] gives status 3 with no text.
            int index = 2;
            int updateStatus = 0;
            string status = string.Empty;

            if (index < subString.Length)
            {
                updateStatus = int.Parse(subString[index++]);
            }

            if (subString.Length >= 4)
            {
                status = subString[index++];
            }

            switch (updateStatus)
            {
                case 0:
                    StartText = Resources.Start;
                    // Status 0 is a completion. Empty text becomes the completed message, the line
                    // is added, and any recording is ended and saved.
                    if (status.Length == 0)
                    {
                        status = Resources.TestCompleted;
                    }
                    testResultsDescription += $"{status}{Environment.NewLine}";
                    EndRecording();
                    break;

                case 3:
                    // In progress: the label becomes Stop only when the module sent no text of its
                    // own. Quit stays disabled until a later message enables it.
                    if (status.Length == 0)
                    {
                        status = testId == ProceduralTestId.DefDoserTest ? Properties.Resources.DefDoserTestProgress : $"{Datapoint.LongDescription} {Properties.Resources.TestInProgressAndPressStop}";
                        StartText = Resources.Stop;
                    }
                    QuitTestEnabled = false;
                    break;

                case 10:
                    // Status 10 keeps the module's text as the result line, or adds a failed line
                    // if there is none. Any recording keeps running.
                    StartText = Resources.Start;
                    if (status.Length > 0)
                    {
                        testResultsDescription += $"{status}{Environment.NewLine}";
                    }
                    else
                    {
                        testResultsDescription += $"{Resources.TestFailed}{Environment.NewLine}";
                    }
                    break;

                case 16:
                    // Status 16 always shows the completed text, ignoring any text sent, and
                    // re-enables Start and Quit.
                    status = Resources.TestCompleted;
                    testResultsDescription += $"{Resources.TestCompleted}{Environment.NewLine}";
                    StartText = Resources.Start;
                    StartTestEnabled = true;
                    QuitTestEnabled = true;
                    EndRecording();
                    break;

                default:
                    // Any other status is handled as a completion. Quit is re-enabled only when no
                    // text was sent.
                    if (string.IsNullOrEmpty(status))
                    {
                        status = Resources.TestCompleted;
                        QuitTestEnabled = true;
                    }
                    testResultsDescription += $"{status}{Environment.NewLine}";
                    EndRecording();
                    break;
            }

            // Shows the status text chosen above, including the module's own text when it sent
            // one.
            ProgressText = status;

            if (testId == ProceduralTestId.AtomizerFuelInjection)
            {
                // The ATOMIZER FUEL INJECTION message received at the end of a step contains 6 fields. 
                // Fields 3 through 5 are not used.
                if (subString.Length > 3 && index < subString.Length)
                {
                    // The test is in process, so enable the Quit button and print the Start/Continue button.
                    QuitTestEnabled = true;
                    // The field after the status fields becomes the button label, which OnStart
                    // then matches against the Start, Stop and Continue texts.
                    StartText = subString[index++];
                }

                // Automatically stop the test if message contains only 3 parameters and the updateStatus is "test in progress"
                if (subString.Length == 3 && updateStatus == 3)
                {
                    // With exactly three fields and status 3, Start is disabled and Stop is sent
                    // after 30000 ms without blocking the calling thread, unless Cleanup comes first.
                    StartTestEnabled = false;
                    TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
                    autoStopCancellation = new CancellationTokenSource();
                    _ = Task.Delay(30000, autoStopCancellation.Token).ContinueWith(_ => HandleStopButtonClick(), autoStopCancellation.Token, TaskContinuationOptions.OnlyOnRanToCompletion, scheduler);
                }
            }
        }

        /// <summary>
        /// Handles an update failure message received from the truck.
        /// </summary>
        /// <param name="subString"></param>
        private void HandleUpdateFailure(string[] subString)
        {
            // Layout is [2] error code, 0 if absent, then [3] failure text when there are more
            // than three fields; otherwise the generic failed text is used.
            int index = 2;
            int error = subString.Length > 2 ? int.Parse(subString[index]) : 0;

            string updateMessage;
            if (subString.Length > 3)
            {
                index++;
                updateMessage = subString[index++];
            }
            else
            {
                updateMessage = Resources.TestFailed;
            }
            
            QuitTestEnabled = true;

            ProgressText = updateMessage;
            // An empty text from the module shows as blank progress and adds no result line.
            if (updateMessage != string.Empty)
            {
                testResultsDescription += updateMessage + Environment.NewLine;
            }

            // Error 14 leaves the current label unchanged; any other error returns the button to
            // Start.
            if (error != 14 && !StartText.Equals(Resources.Start))
            {
                StartText = Resources.Start;
            }
        }

        private void GetAssociatedParameters()
        {
            // Subscribes the test's datapoints and hands them to the recording service, keeping
            // the previous list for Cleanup.
            PopulateAssociatedParameters(categoryId);

            Module.SubscribeDatapoints(DatapointsSubscribed!);
            datapointsAreSubscribed = true;

            originalRecordingDatapoints ??= recordingService.Datapoints;
            recordingService.Datapoints = DatapointsSubscribed;
        }

        /// <summary>
        /// Quit this test.
        /// </summary>
        protected override void OnQuit()
        {
            // Recordable tests save when their recording ends, so only other tests are saved here,
            // and only when there is some result text.
            if (testResult != null && !string.IsNullOrEmpty(testResultsDescription))
            {
                testResult.ResultDescription = testResultsDescription;

                if (!isTestRecordable)
                {
                    ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                }
            }

            base.OnQuit();
        }

        /// <summary>
        /// Start the test.
        /// </summary>
        protected override void OnStart()
        {
            QuitTestEnabled = false;
            // The label is the test state: Stop sends Stop, Start sends Start with the On
            // parameter, and Continue sends Start with no parameter. Any other label sends
            // nothing, but Quit is still disabled.
            if (StartText.Equals(Resources.Stop))
            {
                HandleStopButtonClick();
            }
            else if (StartText.Equals(Resources.Start))
            {
                HandleStartButtonClick();
            }
            else if (StartText.Equals(Resources.ContinueButton))
            {
                HandleContinueButtonClick();
            }
        }

        public override void Cleanup()
        {
            // Saves any running recording before the recording service gets back its previous
            // datapoint list.
            autoStopCancellation?.Cancel();
            EndRecording();
            if (originalRecordingDatapoints != null)
            {
                recordingService.Datapoints = originalRecordingDatapoints;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Start the test transmit an on or off command
        /// </summary>
        private void HandleStartButtonClick()
        {
            ProgressText = Resources.TestInProgress;
            // StartText is not changed here; it becomes Stop only when an in-progress status
            // without text arrives.
            testResultsDescription += $"{Resources.TestStarted}{Environment.NewLine}";

            if (isTestRecordable)
            {
                StartRecording();
            }

            // EndRecording unsubscribes the turbocharger test's datapoints, so they are subscribed
            // again before a new run.
            if (testId == ProceduralTestId.TurbochargerTest && !datapointsAreSubscribed)
            {
                Module.SubscribeDatapoints(DatapointsSubscribed!);
                datapointsAreSubscribed = true;
            }
            // The message is the Start command's numeric value, then §, then the On parameter's
            // numeric value.
            string message = $"{TestCommand.Start:d}§{TestParam.On:d}";
            Module.SendMessageResponse(0, message);
        }

        private void HandleStopButtonClick()
        {
            StartText = Resources.Start;
            string message = $"{TestCommand.Stop:d}§";
            Module.SendMessageResponse(0, message);
        }

        private void EndRecording()
        {
            // Acts only while a recording of a recordable test is running, so calling it for other
            // tests, or a second time, does nothing.
            if (testResult != null && recordingService.IsRecording && isTestRecordable)
            {
                recordingService.StopRecording();

                if (testId == ProceduralTestId.TurbochargerTest && datapointsAreSubscribed)
                {
                    // Turbocharger results end with each subscribed datapoint's last value, as its
                    // long description, a colon and its value with unit.
                    foreach (var datapoint in DatapointsSubscribed!)
                    {
                        testResultsDescription += $"{datapoint.LongDescription}: {datapoint.ValueWithUnit}{Environment.NewLine}";
                    }

                    Module.UnsubscribeDatapoints(DatapointsSubscribed);
                    datapointsAreSubscribed = false;
                }

                AddTestResultToVehicleHistory();
            }
        }

        /// <summary>
        /// Continue the test by transmitting a start message
        /// </summary>
        private void HandleContinueButtonClick()
        {
            // The label becomes Stop, so the next press sends Stop.
            StartText = Resources.Stop;
            string message = $"{TestCommand.Start:d}§";
            Module.SendMessageResponse(0, message);
        }

        private void StartRecording()
        {
            // Starts only if there are datapoints to record and no recording is already running.
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                recordingService.StartRecording(StartRecordingReason.Test);
            }
        }

        private void AddTestResultToVehicleHistory()
        {
            // The only caller, EndRecording, has already checked testResult for null.
            testResult!.ResultDescription = testResultsDescription;

            if (recordingService.Datapoints?.Count > 0)
            {
                testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName()!, TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
            }

            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            // Clearing the text keeps OnQuit from saving the same result again.
            testResultsDescription = string.Empty;
        }
    }
}
