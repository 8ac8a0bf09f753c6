/*
 * Handles the fuel test's module messages and times the rail pressure drop. The start message
 * creates the test datapoint, attaches the reading handler and subscribes datapoints. A success
 * message with status 115 then records the rail pressure id and temperatures and arms the timer.
 * Each rail pressure reading is compared with the datapoint's limits: the first reading below the
 * maximum starts the clock, and a later one below the minimum stops it, reveals the temperatures
 * and ends the test.
 */
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    public partial class FuelSystemIntegrityViewModel
    {
        private void HandleStartSpecialTestMessage(String[] subString)
        {
            // subString[1] is skipped: [2] is the datapoint id, [3] the associated count and [4]
            // the test id.
            int index = 2;
            uint requestDatapointId = UInt32.Parse(subString[index++]);
            testDatapoint = Module.CreateDatapoint(requestDatapointId);
            testDatapoint.UpdateDescriptions();

            int count = Int32.Parse(subString[index++]);
            testID = Int32.Parse(subString[index++]);

            Module.DatapointReceived += Module_DatapointReceived;
            PopulateAssociatedParameters(count);
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        private void HandleUpdateSuccess(String[] subString)
        {
            // The status is read from subString[2] and defaults to 0 when absent or empty; text is
            // read from subString[3] only when at least four fields exist.
            int index = 2;
            int statusId = 0;
            if (index < subString.Length && !string.IsNullOrEmpty(subString[index]))
            {
                statusId = Int32.Parse(subString[index++]);
            }

            string progressText = string.Empty;
            if (subString.Length >= 4)
            {
                progressText = subString[index++];
            }

            switch (statusId)
            {
                case 0:
                    StartTestVisible = true;
                    ProgressText = string.IsNullOrEmpty(progressText)
                        ? string.Format("{0} {1}", testDatapoint.LongDescription, Resources.Successful)
                        : progressText;
                    break;
                case 115:
                    WaitForPressureChanges(subString);
                    break;
            }

           // Start is disabled after every success message; it comes back only when a command
           // message sets it to match Start's visibility.
           StartTestEnabled = false;
        }

        private void WaitForPressureChanges(String[] subString)
        {
            int index = 2;

            // With fewer than four fields the check never starts; the unit is used only when
            // exactly five fields are present, otherwise the temperatures end in a bare space.
            if (subString.Length <4)
            {
                return;
            }

            //Temperature units always returned as fouth (5th) element if included.
            string tempUnit = subString.Length == 5 ? subString[4] : string.Empty;

            //vdsId to read to check for elapsed time
            railPressureVdsId = UInt32.Parse(subString[index++]);

            MinimumFuelTemperature = subString[index++] + " " + tempUnit;
            MaximumFuelTemperature = String.Format("{0} {1}", subString[index++], tempUnit);

            StartElapsedTimeCheck();
            UpdateTimerValue();
        }

        private void StartElapsedTimeCheck()
        {
            elapsedTimeCheckStarted = true;

            if (elapsedTimeUpdateTimer == null)
            {
                // Due time 0 and period -1 make it fire once right away and then wait; it is
                // created only once and restarted later through Change.
                elapsedTimeUpdateTimer = new System.Threading.Timer(UpdateViewTimer, elapsedTime, 0, -1);
            }

            elapsedTime = TimeSpan.MinValue;
            // MinValue marks the clock as not started, so the display reads 00:00:00 until
            // pressure first falls below the maximum.
            startTime = DateTime.MinValue;

            //Grabbing HighEnd to display it in the Progress Text
            IXvdsDatapoint dp = Module.CreateDatapoint(railPressureVdsId);
            // If the datapoint is null or its maximum does not parse, the prompt is skipped, but
            // the check stays started and readings are still watched.
            if (dp == null)
            {
                return;
            }
            dp.UpdateAttributes(
                Xvds.DatapointAttributes.MaxEnglishValue | Xvds.DatapointAttributes.MaxMetricValue |
                Xvds.DatapointAttributes.MinEnglishValue | Xvds.DatapointAttributes.MinMetricValue |
                Xvds.DatapointAttributes.Units
            );
            double highEnd;
            if (!Double.TryParse(dp.MaximumValue, out highEnd))
            {
                return;
            }
            ProgressText = String.Format("Waiting to reach High end Rail Pressure: {0} {1}", highEnd, dp.Units);
        }

        private void UpdateViewTimer(Object state)
        {
            // Runs on a thread pool thread; before the drop starts, startTime is MinValue and this
            // result is not displayed.
            elapsedTime = DateTime.Now - startTime;
            UpdateTimerValue();
        }

        private void UpdateTimerValue()
        {
            String timerValue = "00:00:00";

            if (startTime != DateTime.MinValue)
            {
                // For example, 3723 seconds shows as 01:02:03.
                timerValue = String.Format("{0:D2}:{1:D2}:{2:D2}", elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds);
            }

            ShowElapsedLeakTime = true;
            ElapsedLeakTime = timerValue;
        }

        private void HandleSetLabelCommand(String[] subString)
        {
            // subString[2] is the command code and, for setProgressText, subString[3] is the
            // button id; every command message is acknowledged with "0".
            int index = 2;

            if (Int32.Parse(subString[index++]) == (int)TestCommand.setProgressText)
            {
                GetTextForStartButton(Int32.Parse(subString[index++]));
                StartTestEnabled = StartTestVisible;
            }

            Module.SendMessageResponse(0, "0");
        }

        private void GetTextForStartButton(int buttonTextId)
        {
            // Id 0 shows Start and id 4 shows Stop, each hiding the other; other ids change
            // nothing.
            switch (buttonTextId)
            {
                case 0: StartTestVisible = true; break;
                case 4: StopTestVisible = true; break;
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Readings are ignored until the check starts, and readings from other datapoints are
            // always ignored.
            if (elapsedTimeCheckStarted && e.Datapoint.Id == railPressureVdsId)
            {
                UpdateRailPressureElapsedTime(e.Datapoint);
            }
        }

        /// <summary>
        /// Any reading whose value, minimum or maximum does not parse is skipped. With limits 500
        /// and 2000, a reading of 1990 starts the clock, readings down to 500 keep it running and
        /// 480 stops it; a reading of exactly 2000 starts nothing.
        /// </summary>
        private void UpdateRailPressureElapsedTime(IXvdsDatapoint datapoint)
        {
            double currentValue;
            if (!Double.TryParse(datapoint.Value, out currentValue))
            {
                return;
            }

            double lowEnd;
            if (!Double.TryParse(datapoint.MinimumValue, out lowEnd))
            {
                return;
            }

            double highEnd;
            if (!Double.TryParse(datapoint.MaximumValue, out highEnd))
            {
                return;
            }

            if (!timerStarted && currentValue < highEnd)
            {
                startTime = DateTime.Now;
                elapsedTimeUpdateTimer.Change(0, 500);
                timerStarted = true;
                ProgressText = String.Format("Waiting for Low end Rail Pressure: {0} {1}", lowEnd, datapoint.Units);
            }
            else if (timerStarted && currentValue < lowEnd)
            {
                ProgressText = "Low end Rail Pressure reached";
                ResetElapsedTimeTimer();
                ShowMinFuelTemp = true;
                ShowMaxFuelTemp = true;
                // Calls the base OnStop, bypassing this class's override that sets the abort flag
                // and sends the abort command.
                base.OnStop();
            }
        }

        private void ResetElapsedTimeTimer()
        {
            if (elapsedTimeUpdateTimer != null)
            {
                // Fires one last immediate tick so the final time is shown, then stops.
                elapsedTimeUpdateTimer.Change(0, -1);
            }
            elapsedTimeCheckStarted = false;
            timerStarted = false;
        }
    }
}
