/*
 * Runs an engine compression and performance test that the module drives through command messages.
 * ParseMessage walks through all the fields, and each handler consumes its own arguments by
 * advancing the shared index. A type-1 label starts a one-second countdown and turns Start into
 * Stop. Pressing Stop only sets a flag, which is answered with a quit command on the next
 * save-result reply. Results arrive as semicolon-separated per-cylinder lists. Status lines build
 * up in testResultsDescription, and OnQuit stores them with the test result in the vehicle
 * history.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Provides a view model for the Compression Performance plugin.
    /// </summary>
    public class CompressionPerformanceViewModel : PluginViewModelBase
    {
        #region Fields

        private bool showPerformanceResults;
        private bool showCompressionResults;
        private bool showTimer;
        /// <summary>
        /// Set when Start is pressed in Stop mode, cleared on a new start, and read by
        /// HandleSaveResult to choose the reply.
        /// </summary>
        private bool stopButtonClicked;
        /// <summary>
        /// Countdown length from a type-1 label. The remaining count is decremented once per timer
        /// tick and is not clamped at zero.
        /// </summary>
        private int timerTotalSecond;
        private int timerRemainingSecond;
        private string compressionTestResultHeader;
        private string performanceTestResultHeader;
        private string timeRemaining;
        /// <summary>
        /// Lines accumulated over every run on this screen (completion, failure and final label
        /// texts) and written to the test result on quit.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created anew for each type-1 label. It raises Elapsed on a thread-pool thread, so OnTick
        /// runs off the UI thread.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Created on the first start and reused, so repeated runs on the same screen produce one
        /// history entry.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the time remaining.
        /// </summary>
        /// <value>The time remaining.</value>
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value); }
        }

        /// <summary>
        /// Get or sets the compression test results header.
        /// </summary>
        public string CompressionTestResultHeader
        {
            get { return compressionTestResultHeader; }
            set { Set(ref compressionTestResultHeader, value); }
        }

        /// <summary>
        /// Get or sets the performance test results header.
        /// </summary>
        public string PerformanceTestResultHeader
        {
            get { return performanceTestResultHeader; }
            set { Set(ref performanceTestResultHeader, value); }
        }

        /// <summary>
        /// Gets or sets whether [show performance results].
        /// </summary>
        public bool ShowPerformanceResults
        {
            get { return showPerformanceResults; }
            set { Set(ref showPerformanceResults, value); }
        }

        /// <summary>
        /// Gets the performance test results.
        /// </summary>
        public ObservableCollection<string> PerformanceTestResults { get; set; }

        /// <summary>
        /// Gets or sets whether [show compression results].
        /// </summary>
        public bool ShowCompressionResults
        {
            get { return showCompressionResults; }
            set { Set(ref showCompressionResults, value); }
        }

        /// <summary>
        /// Gets the cylinder numbers.
        /// </summary>
        public ObservableCollection<string> CylinderNumbers { get; set; }

        /// <summary>
        /// Gets the compression test results.
        /// </summary>
        public ObservableCollection<string> CompressionTestResults { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompressionPerformanceViewModel"/> class.
        /// </summary>
        public CompressionPerformanceViewModel()
        {
            PerformanceTestResults = new ObservableCollection<string>();
            CompressionTestResults = new ObservableCollection<string>();
            CylinderNumbers = new ObservableCollection<string>();

            CompressionTestResultHeader = Generic.Properties.Resources.CompressionTestResults;
            PerformanceTestResultHeader = Generic.Properties.Resources.PerformanceTestResults;

            // Design-time sample data for six cylinders, so the layout can be previewed without a
            // module.
            if (IsInDesignModeStatic)
            {
                ProgressText = Base.Properties.Resources.PressStartToBegin;
                ShowCompressionResults = true;
                ShowPerformanceResults = true;
                PerformanceTestResults = new ObservableCollection<string>(new List<string>() { "0%", "0%", "0%", "0%", "0%", "0%" });
                CompressionTestResults = new ObservableCollection<string>(new List<string>() { "10%", "10%", "10%", "10%", "10%", "10%" });
                CylinderNumbers = new ObservableCollection<string>(new List<string>() { "01", "02", "03", "04", "05", "06" });
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Tell the application to begin processing.
        /// </summary>
        protected override void OnStart()
        {
            // StartText doubles as the mode: Start means a new run, and any other text, such as
            // Stop during a countdown, means a stop request.
            if (StartText.Equals(Base.Properties.Resources.Start))
            {
                stopButtonClicked = false;
                ShowCompressionResults = false;
                CompressionTestResults.Clear();
                PerformanceTestResults.Clear();
                CylinderNumbers.Clear();

                base.OnStart();
                OnHidePreconditions();
                TimeRemaining = string.Empty;

                // Needs Datapoint to have been set by a StartTest message, since its description
                // names the result.
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }
            }
            else
            {
                // Input is locked and the stop is only flagged. The quit command goes out in the
                // reply to the next SaveResult message.
                TestAcceptingInput = false;
                stopButtonClicked = true;
            }
        }

        /// <summary>
        /// Lets the application know that the user has quit processing.
        /// </summary>
        protected override void OnQuit()
        {
            // The timer is stopped and released only if a countdown was started. The null checks
            // cover a timer already released or never created.
            if (showTimer)
            {
                timer?.Stop();
                timer?.Dispose();
                timer = null;
            }

            // A result is stored only if Start was pressed at least once on this screen.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="fields">The message content.</param>
        public override void ParseMessage(string[] fields)
        {
            int fieldIndex = 0;

            // One message can carry several commands. Each handler advances fieldIndex past its
            // arguments, and fields that are not integers are skipped as commands.
            while (fieldIndex < fields.Length)
            {
                int currentCommand;
                // The post-increment moves the index past the command code before the handler
                // reads its arguments.
                if (int.TryParse(fields[fieldIndex++], out currentCommand))
                {
                    switch (currentCommand)
                    {
                        case (int)TestCommand.StartTest:
                            HandleStartTest(fields);
                            break;
                        case (int)TestCommand.UpdateSuccess:
                            HandleUpdateSuccess(fields, ref fieldIndex);
                            break;
                        case (int)TestCommand.SaveResult:
                            HandleSaveResult(fields, ref fieldIndex);
                            break;
                        case (int)TestCommand.UpdateFailure:
                            HandleUpdateFailure(fields, ref fieldIndex);
                            break;
                        case (int)ExtendedTestCommand.SetLabelExtended:
                            HandleSetLableExtendedCommand(fields, ref fieldIndex);
                            break;
                        case (int)TestCommand.SetLabel:
                            HandleSetLabel(fields, ref fieldIndex);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the start test.
        /// </summary>
        /// <param name="substring">The substring.</param>
        private void HandleStartTest(string[] substring)
        {
            StartText = Base.Properties.Resources.Start;
            ProgressText = Base.Properties.Resources.PressStartToBegin;

            // Reads the datapoint id at fixed position 2 and leaves the shared index unchanged.
            if (substring.Length >= 3)
            {
                Datapoint = Module.CreateDatapoint(uint.Parse(substring[2]));
                Datapoint.UpdateDescriptions();
            }
        }

        /// <summary>
        /// Handles the update success.
        /// </summary>
        /// <param name="substring">The substring.</param>
        /// <param name="index">The index.</param>
        private void HandleUpdateSuccess(string[] substring, ref int index)
        {
            TestAcceptingInput = true;
            StartTestEnabled = false;
            // Completion reuses the result parsing shared with SaveResult, then adds a completion
            // line to the description.
            RetrieveResult(substring, ref index);
            testResultsDescription += Base.Properties.Resources.TestCompleted + System.Environment.NewLine;
        }

        /// <summary>
        /// Handles the save result.
        /// </summary>
        /// <param name="substring">The substring.</param>
        /// <param name="index">The index.</param>
        private void HandleSaveResult(string[] substring, ref int index)
        {
            RetrieveResult(substring, ref index);

            // Every SaveResult is answered. A pending stop request turns the answer into a quit
            // command, with "{0:d}" giving its numeric value; otherwise an empty acknowledgment
            // keeps the test running.
            if (stopButtonClicked)
            {
                Module.SendMessageResponse((short)0, string.Format("{0:d}", Common.Entities.TestCommand.QuitSpecialTest));
            }
            else
            {
                Module.SendMessageResponse((short)0, string.Empty);
            }
        }

        /// <summary>
        /// Handles the update failure.
        /// </summary>
        /// <param name="substring">The substring.</param>
        /// <param name="index">The index.</param>
        private void HandleUpdateFailure(string[] substring, ref int index)
        {
            if (showTimer)
            {
                timer?.Stop();
            }

            string error = Base.Properties.Resources.TestFailed;

            // A custom error is taken when a non-empty field remains, also as the last field. For
            // example, "207§reason" shows "reason", while "207§" keeps the TestFailed text.
            if (index < substring.Length && !string.IsNullOrEmpty(substring[index]))
            {
                error = substring[index++];
            }

            ProgressText = error;

            StartTestEnabled = false;
            StartText = Base.Properties.Resources.Start;
            TestAcceptingInput = true;
            testResultsDescription += ProgressText + System.Environment.NewLine;
        }

        /// <summary>
        /// Retrieves the result.
        /// </summary>
        /// <param name="substring">The substring.</param>
        /// <param name="index">The index.</param>
        private void RetrieveResult(string[] substring, ref int index)
        {
            // The cylinder lists are rebuilt on every result message, so each message replaces the
            // previous figures.
            CompressionTestResults.Clear();
            CylinderNumbers.Clear();
            int cylinderCount = 1;

            // Splitting "85;90;88" gives three compression values labelled cylinders "1", "2" and
            // "3". An empty field still gives one empty entry.
            string[] compressionSplit = substring[index++].Split(';');
            foreach (var compression in compressionSplit)
            {
                CompressionTestResults.Add(compression);
                CylinderNumbers.Add((cylinderCount++).ToString());
            }

            // A single value is not treated as a result set. Compression results are shown, and
            // the performance field is consumed, only when there are two or more cylinders.
            if (CompressionTestResults.Count > 1)
            {
                ShowCompressionResults = true;
                // The performance field is optional. It must exist and be non-empty, and its list
                // is replaced only when it holds at least two values.
                if (index < substring.Length && !string.IsNullOrEmpty(substring[index]))
                {
                    string[] performanceSplit = substring[index++].Split(';');
                    if (performanceSplit.Length > 1)
                    {
                        PerformanceTestResults.Clear();
                        foreach (var performance in performanceSplit)
                        {
                            PerformanceTestResults.Add(performance);
                        }

                        ShowPerformanceResults = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the set lable extended command.
        /// </summary>
        /// <param name="substring">The substring.</param>
        /// <param name="index">The index.</param>
        private void HandleSetLableExtendedCommand(string[] substring, ref int index)
        {
            // The header field must split into exactly two parts, compression then performance.
            // Any other count keeps the current headers, but the message is still acknowledged.
            List<string> headers = substring[index++].Split(';').ToList();
            if (headers.Count == 2)
            {
                CompressionTestResultHeader = headers[0];
                PerformanceTestResultHeader = headers[1];
            }

            Module.SendMessageResponse((short)0, string.Empty);
        }

        /// <summary>
        /// Handles the set label command.
        /// </summary>
        /// <param name="subString">The sub string.</param>
        /// <param name="index">The index.</param>
        private void HandleSetLabel(string[] subString, ref int index)
        {
            ProgressText = subString[index++];
            // The label type decides what else is read and whether a reply is sent: 0 only
            // acknowledges, 1 reads a seconds field and starts the countdown, and 2 ends the run
            // without replying. Other types do nothing.
            int labelType = int.Parse(subString[index++]);

            switch (labelType)
            {
                case 0:
                    Module.SendMessageResponse(0, string.Empty);
                    break;
                case 1:
                    // For example, "30" sets both counters to 30, and the display starts at 30
                    // seconds.
                    timerTotalSecond = int.Parse(subString[index++]);
                    timerRemainingSecond = timerTotalSecond;
                    TimeRemaining = GetTimerInformation();
                    showTimer = true;

                    // Ticks every 1000 ms and repeats until stopped.
                    timer?.Stop();
                    timer?.Dispose();
                    timer = new Timer(1000);
                    timer.Elapsed += OnTick;
                    timer.AutoReset = true;
                    timer.Start();

                    TestAcceptingInput = true;
                    // During the countdown Start becomes Stop and Quit is disabled, so a running
                    // test can only be stopped through the save-result handshake.
                    StartText = Base.Properties.Resources.Stop;
                    StartTestEnabled = true;
                    QuitTestEnabled = false;

                    Module.SendMessageResponse(0, string.Empty);
                    break;
                // Final label: the countdown stops, Start and Quit come back, and the label text
                // is added to the description.
                case 2:
                    if (showTimer)
                    {
                        timer?.Stop();
                    }

                    TestAcceptingInput = true;
                    StartText = Base.Properties.Resources.Start;
                    StartTestEnabled = true;
                    QuitTestEnabled = true;
                    testResultsDescription += ProgressText + System.Environment.NewLine;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the timer information.
        /// </summary>
        /// <returns>The timer information.</returns>
        private string GetTimerInformation()
        {
            // Positive counts show the number with the Seconds resource. Zero or below always
            // shows 0 with the Second resource, so a countdown that runs past zero never shows a
            // negative number.
            if (timerRemainingSecond > 0)
            {
                return string.Format("{0}: {1} {2}", Base.Properties.Resources.TimeRemaining, timerRemainingSecond, Generic.Properties.Resources.Seconds);
            }

            return Base.Properties.Resources.TimeRemaining + ": 0 " + Generic.Properties.Resources.Second;
        }

        /// <summary>
        /// Called when [tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnTick(object sender, System.EventArgs e)
        {
            // Runs on the timer's thread-pool thread. The count keeps dropping below zero until
            // the timer is stopped, and GetTimerInformation shows those values as 0.
            timerRemainingSecond--;
            TimeRemaining = GetTimerInformation();
        }

        #endregion
    }
}
