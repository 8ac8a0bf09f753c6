/*
 * Drives one procedural test screen from the fields of module messages. ParseMessage reads each
 * command code and hands it to a handler, which reads that command's arguments and returns where
 * parsing resumes. StartSpecialTest sets Datapoint and finds the matching status datapoint.
 * OnStart uses that Datapoint when it asks the module to begin. Progress reaches the screen
 * through ProgressText, status datapoint values and a one-second clock that shows elapsed or
 * remaining time. Lines flagged for history collect in testResultsDescription and are stored with
 * the test result during Cleanup.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Entities;
using System;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using System.Linq;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;
using Dorvodor.VehicleHistory.Data;
using System.Timers;
using Dorvodor.Hds.Plugin.Base.Properties;
using System.Windows;

namespace Dorvodor.Hds.Plugin.RenroZa.ViewModel
{
    public class ProceduralTestViewModel : PluginViewModelBase
    {
		#region Filed
		/// <summary>
		/// Test identifier read from the StartSpecialTest message; its bits 4 to 7 decide whether
		/// the A26/EPA21 stop handling applies.
		/// </summary>
		private int testID;
        private string timerValue;
        /// <summary>
        /// Collects flagged status lines and completion notes; it is stored as the result
        /// description and then emptied.
        /// </summary>
        private string testResultsDescription;
        private bool isA26EPA21Test;
        /// <summary>
        /// Clock length in seconds from the StartTimer message; when counting up, the timer stops
        /// once the count reaches this value.
        /// </summary>
        private int timerTotalSecond;
        /// <summary>
        /// Seconds shown on the clock, moving down toward zero or up toward timerTotalSecond
        /// depending on timerCounter.
        /// </summary>
        private int timerRemainingSecond;
        private Timer timer;
		private TimerCounterSetting timerCounter;
		private VehicleHistoryTestResult testResult;
        // the data point for the status of the procedural test, when the data point updates handle it as test passed or failed
		//并且当数据点更新时将其处理为测试通过或失败
		private IXvdsDatapoint statusDatapoint;
        #endregion
        public ProceduralTestViewModel()
        {
            ProgressText = Resources.PressStartToBegin;
            isA26EPA21Test = false;
        }

        public String TimerValue
        {
            get { return timerValue; }
            set { Set(ref timerValue, value); }
        }

        public override void ParseMessage(string[] fields)
        {
            // Input is marked as accepted on every message, even an empty one that is then
            // ignored.
            TestAcceptingInput = true;
            if (null == fields || 0 == fields.Length || null == fields[0])
                return;

            // iCmd moves forward inside the loop: reading a command consumes its field, and each
            // case either consumes its own arguments or takes iCmd from its handler.
            for (int iCmd = 0; iCmd < fields.Length;)
            {
                if (!int.TryParse(fields[iCmd++], out int command))
                {
                    // A non-numeric field is skipped together with the field after it, so fields
                    // x, y, 206 resume at 206.
                    iCmd++;
                    continue;
                }

                switch((Message)command)
                {
                    case Message.StartSpecialTest:
                        // create and register data point
                        iCmd = HandleStartSpecialTestMessage(fields);
                        // The handler reads the fixed positions 2 to 4 whatever iCmd was, so
                        // parsing resumes at index 5.
                        break;

                    case Message.UpdateSuccess:
                        // data has been updated
                        iCmd++;
                        // The one skipped field is not read; the handler only marks the test
                        // completed.
                        HandleUpdateSuccess(fields);
                        break;

                    case Message.UpdateFailure:
                        // data has not been updated
                        iCmd++;
                        HandleUpdateFailure(fields);
                        break;

                    // The handler reads positions 2 and, for command 105, position 3, and returns
                    // 3 or 4.
                    case Message.SetLabelCommand:
                        // start test button text
                        iCmd = HandleSetLabelCommand(fields);
                        break;

                    // Reads the counter setting and the total from positions 1 and 2, unless the
                    // progress text already reports completion.
                    case Message.StartTimerMessage:
                        // procedural test status
                        iCmd = HandleStartTimerMessage(fields);
                        break;

                    case Message.SetStatusText:
                        ProgressText = fields[iCmd++];
                        // The field after the text is a flag; only "1" also appends the text as a
                        // line of the stored result.
                        if (fields[iCmd++] == "1")
                            testResultsDescription += ProgressText + Environment.NewLine;
                        break;

                    case Message.SetStartupEnabled:
                        // Any value other than "0" enables the button, including an unexpected
                        // one.
                        StartTestEnabled = (fields[iCmd++] != "0");
                        break;

                    case Message.SetQuitEnabled:
                        QuitTestEnabled = (fields[iCmd++] != "0");
                        break;
                    default:
                        break;
                }
            }
        }

        public override void Cleanup()
        {
            // The handler is detached before the result is stored, so no later status value
            // changes the screen during teardown.
            Module.DatapointReceived -= Module_DatapointReceived;

            //add completed test to vehicle history
            if (testResult != null)
            {
                // testResult exists only if OnStart ran at least once; its description holds
                // whatever lines were collected by then.
                AddTestResultToVehicleHistory(false);
            }

            base.Cleanup();
			ServiceLocator.Current.GetInstance<IDatapointService>().UnsubscribeDatapoints(Module);
		}

        #region Protected methods
        protected override void OnStart()
        {
            base.OnHidePreconditions();

            //  Progress line...clear any old text from previous run.
            ProgressText = Resources.TestInProgress;
            // Clearing the clock text removes the previous run's time until a new StartTimer
            // message arrives.
            TimerValue = string.Empty;

            // The result is created only on the first start, so later runs on the same screen add
            // their lines to the same description.
            if (testResult is null)
            {
                // Create the test result that will be stored in the vehicle history
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            // requests that the module begin its stored procedure
            Module.SendMessageResponse(0,
                string.Format("{0:d}§{1:d}", TestCommand.TESTING_BEGINNING, 0));
        }

        protected override void OnStop()
        {
            timer?.Stop();
            // Dropping the reference makes the next StartTimer message create a new timer.
            timer = null;

            StartTestVisible = true;

            // Normal Procedural Test is expecting to receive a stop when the stop button is pressed.
            // Responding with a TESTING_QUIT would highlight both Start and Quit as possible options.
            // The A26/EPA21 Test is not expecting the stop command, so it will respond with a TestingQuit.
            if (isA26EPA21Test)
            {
                // send message stop
                StartTestEnabled = false;
                QuitTestEnabled = true;
                
                Module.SetAbortFlag(true);
            }
            else
            {
                // The :d format writes the command's numeric value, followed by a trailing
                // separator.
                Module.SendMessageResponse(0,
                    string.Format("{0:d}§", TestCommand.TESTING_QUIT));
            }
        }

        protected override void OnQuit()
        {
            timer?.Dispose();
            timer = null;

            base.OnQuit();
        }
        #endregion

        #region Private methods
        private int HandleStartSpecialTestMessage(string[] subString)
        {
            int iCmd = 2; // +2 skip the first 2 cmd if the first array is "201§0" | 201 want to differentiate special tests from non special tests
			// uint.Parse throws on a missing or non-numeric udi, so this message needs at least
			// five fields.
			uint udiPropertyId = uint.Parse(subString[iCmd++]);

			Datapoint = Module.CreateDatapoint(udiPropertyId);
			Datapoint.UpdateDescriptions();

            // fields in [] are optional
            // 201§<udi>§<categoryId>§<testId>§[<reset>§<testPropertyId>]§[<dataUdi1>§<dataUdi2>§…]
            int categoryId = int.Parse(subString[iCmd++]);

            testID = int.Parse(subString[iCmd++]);
            // Evaluate for EPA21/A26 test
            isA26EPA21Test = (testID & 0xF0) >= 0x50;

            PopulateAssociatedParameters(categoryId);

			ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);

            // If categoryId is 0 or no datapoint is named after the test plus " Status",
            // statusDatapoint keeps its earlier value, which is null on first use, and
            // Module_DatapointReceived then does nothing.
            if (categoryId != 0)
                statusDatapoint = Module.GetCategoryById(categoryId)?
                    .GetDatapoints(DatapointAttributes.ValueWithUnits, true, true)
                    .FirstOrDefault(x => x.LongDescription == Datapoint.LongDescription + " Status");

            // From here on, every datapoint the module reports reaches Module_DatapointReceived,
            // but only the status datapoint is acted on.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;

            return iCmd;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (statusDatapoint != null)
            {
                if (e.Datapoint.Id == statusDatapoint.Id)
                {
                    // The event only identifies the datapoint that changed, so the value is
                    // refreshed before its text is checked.
                    statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);

                    // Completion is recognised by substring in the value text, covering both a
                    // finished test and a time-expiry abort; any other value is shown as progress
                    // unchanged.
                    if (statusDatapoint.ValueWithUnit.Contains("Test Completed") || statusDatapoint.ValueWithUnit.Contains("Test Aborted, Time expired"))
                    {
                        StopTestVisible = false;
                        StartTestEnabled = false;
                        QuitTestEnabled = true;

                        ProgressText = "Test Completed.";
                        timer?.Stop();

                        // Completion can be recorded both here and by UpdateSuccess, and each one
                        // adds a line.
                        testResultsDescription += Resources.TestCompleted + Environment.NewLine;
                    }
                    else
                    {
                        ProgressText = e.Datapoint.ValueWithUnit;
                    }
                }
            }
        }

        /// <summary>
        /// Only the clock is stopped; the failure text in the fields is not read and the buttons
        /// stay as they were.
        /// </summary>
        private void HandleUpdateFailure(string[] subString)
        {
            //fields in [] are optional
            // 217§unparsable§<text>§
            timer?.Stop();
        }

        /// <summary>
        /// Marks the test completed whatever values follow: start is disabled, quit is enabled, the
        /// clock stops and a completion line is added.
        /// </summary>
        private void HandleUpdateSuccess(string[] subString)
        {
            //fields in [] are optional
            // 206§[<firstValueIfCompleted>]§[<firstValueIfAborted>]
            StartTestEnabled = false;
            QuitTestEnabled = true;

            ProgressText = "Test Completed.";
            timer?.Stop();
            testResultsDescription += Resources.TestCompleted + Environment.NewLine;
        }

        private int HandleSetLabelCommand(string[] subString)
        {
            // Position 2 holds the button's test command, and only 105 carries a label id at
            // position 3, so the method returns 4 for 105 and 3 otherwise.
            int iCmd = 2;
            // this button also has TestCommand 108 and 109
            if (int.Parse(subString[iCmd++]) == 105)
            {
                GetTextForStartButton(int.Parse(subString[iCmd++]));
            }
            return iCmd;
        }

        /// <summary>
        /// Only makes the matching button visible; an unknown id changes nothing.
        /// </summary>
        private void GetTextForStartButton(int buttonTextId)
        {
            // non-SpecialTest screens don't have TestCommand 107
            switch(buttonTextId)
            {
                case (int)ButtonLabel.Start:
                    StartTestVisible = true;
                    break;
                case (int)ButtonLabel.Stop:
                    StopTestVisible = true;
                    break;
            }
        }

        private int HandleStartTimerMessage(string[] fields)
        {
            // Once the progress text reports completion, a late timer message is ignored and
            // parsing resumes at 3, as if both arguments had been read.
            if (ProgressText.ToUpper().Contains("COMPLETED"))
                return 3;

            int iCmd = 1;
            // With fewer than three fields no timer starts and parsing resumes at 1.
            if (fields.Length < 3)
                return iCmd;

            // A non-numeric setting becomes 0, while a non-numeric total throws.
            int.TryParse(fields[iCmd++], out int counterSetting);
            timerTotalSecond = int.Parse(fields[iCmd++]);

            // Setting 0 starts the count at zero and setting 1 starts it at the total; any other
            // value keeps the count from the previous run.
            switch(counterSetting)
            {
                case 0:
                    timerRemainingSecond = 0;
                    break;
                case 1:
                    timerRemainingSecond = timerTotalSecond;
                    break;
            }

            timerCounter = (TimerCounterSetting)counterSetting;

            TimerValue = GetTimerInformation();

            if (timer == null)
            {
                // A one-second interval with AutoReset gives one OnTick per second until a limit
                // or a stop.
                timer = new Timer(1000);
            }

            timer.Elapsed -= OnTick;
            timer.Elapsed += OnTick;
            timer.AutoReset = true;
            timer.Start();

            return iCmd;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this runs off the UI
        /// thread.
        /// </summary>
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            if (timerCounter == TimerCounterSetting.Count_Down)
            {
                // Example: a 90-second count down shows 00:01:30, then 00:01:29 after the first
                // tick; the tick that reaches 0 also stops the timer.
                timerRemainingSecond -= 1;

            }
            else
            {
                timerRemainingSecond += 1;
            }
            TimerValue = GetTimerInformation();
        }

        private string GetTimerInformation()
        {
            string timeInString = string.Empty;
            // Time span takes an int of seconds
            TimeSpan timeSpan;

            // Limits are checked here, after the tick has moved the count, so the timer stops on
            // the tick that reaches the limit.
            switch (timerCounter)
            {
                case TimerCounterSetting.Count_up:
                    timeInString = Resources.TimeElapsed;

                    // when the count down reach time out
                    if (timerRemainingSecond == timerTotalSecond)
                        timer?.Stop();

                    break;

                case TimerCounterSetting.Count_Down:
                    timeInString = Resources.TimeRemaining;

                    // when the count down reach time out
                    if (timerRemainingSecond == 0)
                        timer?.Stop();

                    break;
            }

            // 3725 seconds gives 01:02:05, and the d2 formats keep two digits per part.
            timeSpan = new TimeSpan(0, 0, timerRemainingSecond);

            // A count of zero or below shows 00:00:00.
            if (timerRemainingSecond > 0)
                return $"{timeInString}: {timeSpan.Hours:d2}:{timeSpan.Minutes:d2}:{timeSpan.Seconds:d2}";
            else
                return $"{timeInString}: 00:00:00";
        }

        /// <summary>
        /// The flag is not read; the result is stored with whatever description has been collected
        /// so far.
        /// </summary>
        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            if (testResult != null)
            {
                // Set the test result data to write to the vehicle history and export file
                // NOTE: Since we aren't going to capture a video of the plugin test, the includeRecording parameter isn't needed, we don't create a recording file
                testResult.ResultDescription = testResultsDescription;

                // add the finalized test result
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);

                // Reset the test result description, so we don't double-add the results if the window is closed and Cleanup() is called
                testResultsDescription = string.Empty;
            }
        }
        #endregion
    }
}
