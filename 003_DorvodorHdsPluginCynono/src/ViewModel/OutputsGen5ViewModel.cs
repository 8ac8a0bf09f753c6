/*
 * Runs output tests in which the user picks a switch and requests it on or off. A 201 message
 * lists switch datapoints and status datapoints. Each switch whose value passes ComposeItem
 * becomes an entry in AvailableTests and remembers its switch position in testSwitchIndices. The
 * status datapoint at that same position drives the status text and the ON/OFF start button.
 * Starting sends a 207 request for the opposite of the current status. Replies 206 and 217 append
 * a completed or failed block to a running result text, which is saved to vehicle history on quit.
 */
namespace Dorvodor.Hds.Plugin.Cynono.ViewModel
{
    using System;
    using Base.ViewModel;
    using GalaSoft.MvvmLight;
    using Common.Entities;
    using VehicleHistory.Data;
    using Properties;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using Xvds;
    using CommonServiceLocator;

    internal class OutputsGen5ViewModel : PluginViewModelBase
    {
        public OutputsGen5ViewModel()
        {
            AvailableTests = new ObservableCollection<EnumItem>();
            // Sample tests only fill the designer. At run time the list stays empty until a 201
            // message arrives.
            if (IsInDesignModeStatic)
            {
                AvailableTests = new ObservableCollection<EnumItem>()
                {
                    new EnumItem("111", "First Test"),
                    new EnumItem("222", "Second Test"),
                    new EnumItem("333", "Solenoid Test")
                };
                SelectedTest = AvailableTests.FirstOrDefault();
            }
        }

        public ObservableCollection<EnumItem> AvailableTests { get; private set; }

        public EnumItem SelectedTest
        {
            get
            {
                return selectedTest;
            }

            set
            {
                // Set returns true only when the value changes, so reselecting the same test does
                // not reread its status.
                if (Set(ref selectedTest, value))
                {
                    for (int i = 0; i < AvailableTests.Count; i++)
                    {
                        // AvailableTests[i] and testSwitchIndices[i] are always added together, so
                        // a test's position gives its switch position, which is then used as the
                        // status position. For example, if the first switch fails ComposeItem and
                        // the second passes, the only test maps to 1 and the second status
                        // datapoint sets the texts. The bounds checks skip the update while the
                        // status list is still short.
                        if (AvailableTests[i].Id == selectedTest.Id && i < testSwitchIndices.Count && testSwitchIndices[i] < statusDPs.Count)
                        {
                            SetCurrentStatus(statusDPs[testSwitchIndices[i]]);
                            SetStartText(statusDPs[testSwitchIndices[i]]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Last state requested by OnStart, 1 for on and 0 for off. A 206 completion reuses it.
        /// </summary>
        private int desiredState;
        private EnumItem selectedTest;
        /// <summary>
        /// Accumulates one block per completed or failed run over the view model's lifetime, and is
        /// saved on quit.
        /// </summary>
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        private readonly List<IXvdsDatapoint> switchesDPs = new List<IXvdsDatapoint>();
        private readonly List<IXvdsDatapoint> statusDPs = new List<IXvdsDatapoint>();
        /// <summary>
        /// Parallel to AvailableTests: entry i is the switchesDPs position of test i.
        /// </summary>
        private readonly List<int> testSwitchIndices = new List<int>();

        public override void ParseMessage(string[] fields)
        {
            // Any incoming message, even an empty one, re-enables input after OnStart disabled it.
            TestAcceptingInput = true;
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            var index = 0;
            while (index < fields.Length)
            {
                // Fields are read as a stream of message ids, each followed by its own values. A
                // non-numeric id is skipped together with the field after it, and a numeric id not
                // listed below consumes only itself.
                if (!int.TryParse(fields[index++], out int messageId))
                {
                    index++;
                    continue;
                }

                switch (messageId)
                {
                    case 201: // start test
                        // The start message is read from fixed positions counted from the start of
                        // the array. The returned index makes the loop resume after the status
                        // list.
                        index = HandleStartTestMessage(fields);
                        break;
                    case 206:
                        // On completion the status and button texts are set from the requested
                        // state rather than by rereading the datapoint. One field after the id is
                        // skipped.
                        SetCurrentStatus(desiredState);
                        SetStartText(desiredState);
                        testResultsDescription += $"{Resources.SelectedTest}: {SelectedTest.Value}{Environment.NewLine}{Resources.DesiredStatus}: {desiredState}{Environment.NewLine}";
                        testResultsDescription += $"{Base.Properties.Resources.TestCompleted}{Environment.NewLine}";
                        index++;
                        break;
                    case 217:
                        // A failure leaves the status and button texts as they were, and only the
                        // result text grows.
                        testResultsDescription += $"{Resources.SelectedTest}: {SelectedTest.Value}{Environment.NewLine}{Resources.DesiredStatus}: {desiredState}{Environment.NewLine}";
                        testResultsDescription += $"{Base.Properties.Resources.TestFailed}{Environment.NewLine}";
                        index++;
                        break;
                    case 107: // startEnabled
                        // Messages 107 and 108 each carry one flag, where any nonzero value means
                        // enabled.
                        bool start_enabled = int.Parse(fields[index++]) != 0;
                        StartTestEnabled = start_enabled;
                        break;
                    case 108: // quitEnabled
                        bool quit_enabled = int.Parse(fields[index++]) != 0;
                        QuitTestEnabled = quit_enabled;
                        break;
                    case 109: // status
                        // The status value is parsed and discarded, then one more field is
                        // skipped.
                        int.Parse(fields[index++]);
                        index++;
                        break;
                }
            }
        }

        /// <param name="fields">The message fields.</param>
        /// <returns>The index of the last field in <paramref name="fields"/> that was parsed
        /// to go to the next one.</returns>
        private int HandleStartTestMessage(string[] fields)
        {
            // Traced with two switches and two statuses: field 2 is the test datapoint and field 3
            // the command type, and field 4 is skipped. Field 5 is the switch count, with switch
            // ids in 6–7. Field 8 is the status count, with status ids in 9–10. The method then
            // returns 11, so the loop reads its next message id from field 11.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();

            int currentFieldIndex = 2;
            var commandType = int.Parse(fields[++currentFieldIndex]);
            PopulateAssociatedParameters(commandType);

            currentFieldIndex++;
            var numSwitchesDP = int.Parse(fields[++currentFieldIndex]);
            for (int i = 0; i < numSwitchesDP; ++i)
            {
                var vdsID = uint.Parse(fields[++currentFieldIndex]);
                var dp = Module.CreateDatapoint(vdsID);
                dp.UpdateDescriptions();
                switchesDPs.Add(dp);

                // Only switches that pass ComposeItem become tests, but every switch is kept in
                // switchesDPs, so positions stay aligned with the status list.
                if (ComposeItem(dp, out string item))
                {
                    var newItem = new EnumItem(vdsID.ToString(), item);
                    testSwitchIndices.Add(switchesDPs.Count - 1);
                    AvailableTests.Add(newItem);
                }
            }

            // This runs the setter before any status datapoint exists, so its bounds check skips
            // the status update. The status loop below covers it instead.
            SelectedTest = AvailableTests.FirstOrDefault();

            var numStatusDP = int.Parse(fields[++currentFieldIndex]);
            for (int i = 0; i < numStatusDP; ++i)
            {
                var vdsID = uint.Parse(fields[++currentFieldIndex]);
                var dp = Module.CreateDatapoint(vdsID);
                dp.UpdateDescriptions();
                statusDPs.Add(dp);

                // Sets the texts from the status at the first test's switch position, or at
                // position 0 when no switch became a test.
                if (i == (testSwitchIndices.Count > 0 ? testSwitchIndices[0] : 0))
                {
                    SetCurrentStatus(dp);
                    SetStartText(dp);
                }
            }

            Module.SubscribeDatapoints(DatapointsSubscribed);

            currentFieldIndex++; // start test bit and esn num messages are ignored
            return currentFieldIndex; // the next message after status
        }

        /// <summary>
        /// Forms a string by using description and value from <paramref name="dp"/> that
        /// will be added later on to a <see cref="ComboBox" />.
        /// </summary>
        /// <param name="dp">The data to create the <see cref="string" /> representation.</param>
        /// <param name="item">The representation for <paramref name="dp" />.</param>
        /// <returns>True whether <paramref name="dp"/> represents a valid parameter, or
        /// false otherwise.</returns>
        private bool ComposeItem(IXvdsDatapoint dp, out string item)
        {
            item = string.Empty;

            dp.UpdateDescriptions();
            dp.UpdateAttributes(DatapointAttributes.Value);

            // Checks are substring matches in a fixed order, so the first listed code found in the
            // value wins. A value containing both "104" and "145" is labelled "104", and a value
            // such as "1300" matches "130".
            if (dp.Value.Contains("130"))
            {
                item = "130: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("104"))
            {
                item = "104: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("145"))
            {
                item = "145: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("105"))
            {
                item = "105: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("124"))
            {
                item = "124: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("164"))
            {
                item = "164: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("150"))
            {
                item = "150: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("113"))
            {
                item = "113: " + dp.LongDescription;
                return true;
            }
            if (dp.Value.Contains("165"))
            {
                item = "165: " + dp.LongDescription;
                return true;
            }
            // Returning false keeps the switch out of AvailableTests.
            return false;
        }

        private void SetCurrentStatus(int state)
        {
            string currentStatus = string.Empty;
            // Any state other than 1, including 0, shows as off.
            if (state == 1)
            {
                currentStatus = Resources.CurrentStatusOn;
            }
            else
            {
                currentStatus = Resources.CurrentStatusOff;
            }
            ProgressText = currentStatus;
        }

        private void SetCurrentStatus(IXvdsDatapoint dp)
        {
            string currentStatus;
            if (IsStatusOn(dp))
            {
                currentStatus = Resources.CurrentStatusOn;
            }
            else
            {
                currentStatus = Resources.CurrentStatusOff;
            }
            ProgressText = currentStatus;
        }

        private bool IsStatusOn(IXvdsDatapoint dp)
        {
            dp.UpdateAttributes(DatapointAttributes.Value);
            // The value is upper-cased before comparing, so case is ignored. Any other value
            // counts as off.
            if (dp.Value.ToUpper() == Resources.ActiveUpperCase)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SetStartText(int state)
        {
            string startText = string.Empty;
            // The button offers the opposite of the given state: for state 1 it reads OFF,
            // otherwise ON.
            if (state == 1)
            {
                startText = Resources.OffUpperCase;
            }
            else
            {
                startText = Resources.OnUpperCase;
            }
            StartText = startText;
        }

        private void SetStartText(IXvdsDatapoint dp)
        {
            string startText;
            // Mirrors the status: an active datapoint makes the button offer OFF.
            if (IsStatusOn(dp))
            {
                startText = Resources.OffUpperCase;
            }
            else
            {
                startText = Resources.OnUpperCase;
            }
            StartText = startText;
        }

        protected override void OnStart()
        {
            TestAcceptingInput = false;
            // A button reading ON requests state 1 and anything else requests 0, so each start
            // asks for the opposite of the status shown.
            desiredState = StartText == Resources.OnUpperCase ? 1 : 0;
            // The message is 207, the selected test's id and the desired state, each followed by
            // §. SelectedTest must be set, and display text that matches no test yields an empty
            // id.
            Module.SendMessageResponse(0, $"207§{GetSelectedItemId(SelectedTest.Value)}§{desiredState:d}§");
            // Created only on the first start, so all runs share one vehicle history entry.
            testResult ??= new VehicleHistoryTestResult(Datapoint.LongDescription, null);
        }

        protected override void OnQuit()
        {
            // Saves only if a test was started and at least one 206 or 217 reply has added text.
            if (testResult != null && !string.IsNullOrEmpty(testResultsDescription))
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
            base.OnQuit();
        }

        private string GetSelectedItemId(string selected)
        {
            // Maps display text back to an id. When several tests share the same text, the
            // earliest one wins.
            for (int i = 0; i < AvailableTests.Count; i++)
            {
                if (AvailableTests[i].Value == selected)
                {
                    return AvailableTests[i].Id;
                }
            }
            return string.Empty;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Drops the datapoint subscriptions after base cleanup has run.
            Module.UnsubscribeDatapoints();
        }
    }
}
