/*
 * Runs transmission install and removal tests where the user picks a test and, when offered, a
 * subtest. The start message from the module supplies the test datapoint, its category, a numeric
 * test id, the test choices and the subtests grouped under each parent choice. Choosing a test
 * rebuilds the subtest list from that grouping. Start sends the chosen ids back to the module.
 * Success and failure messages for tests 82, 83 and 88 add lines to a results text, which Quit
 * saves to vehicle history if a test was started.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class TorronixTransInstallRemoveTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Maps a parent test choice id to its subtests. A repeated parent id in the start message
        /// replaces the earlier list.
        /// </summary>
        private Dictionary<int, List<EnumItem>> childList = new Dictionary<int, List<EnumItem>>();
        /// <summary>
        /// A numeric test id from the start message. Only 82, 83 and 88 produce lines in the
        /// results text.
        /// </summary>
        private int testId;
        private EnumItem selectedTest;
        private EnumItem selectedSubTest;
        private bool subTestVisible;
        private bool testSelectionEnabled;
        /// <summary>
        /// Grows by one line per reported result for those test ids. It stays null until the first
        /// one.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created on the first Start. Quit saves history only when it exists.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        public TorronixTransInstallRemoveTestViewModel()
        {
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;
            StartText = Resources.Start;
            SubTestVisible = true;
            TestSelectionEnabled = true;
            AvailableTests = new ObservableCollection<EnumItem>();
            AvailableSubTests = new ObservableCollection<EnumItem>();
        }

        public ObservableCollection<EnumItem> AvailableTests { get; private set; }

        public ObservableCollection<EnumItem> AvailableSubTests { get; private set; }

        public bool TestSelectionEnabled
        {
            get { return testSelectionEnabled; }
            set { Set(ref testSelectionEnabled, value); }
        }

        public EnumItem SelectedTest
        {
            get { return this.selectedTest; }
            set
            {
                // Set returns true only when the value changed, so the subtest list is rebuilt
                // only on a real change.
                if (Set(ref this.selectedTest, value))
                {
                    UpdateView();
                }
            }
        }

        public EnumItem SelectedSubTest
        {
            get { return this.selectedSubTest; }
            set { Set(ref this.selectedSubTest, value); }
        }

        public bool SubTestVisible
        {
            get { return subTestVisible; }
            set { Set(ref this.subTestVisible, value); }
        }

        public override void ParseMessage(string[] fields)
        {
            // Nothing is done if there are no fields or the first one is empty.
            if ((fields.Length == 0) || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int i = 0;
            // One message can carry several commands in a row, and each case moves i past the
            // fields it used.
            while (i < fields.Length)
            {
                // A field that isn't an integer is skipped together with the field after it.
                if (!int.TryParse(fields[i++], out int tc))
                {
                    i++;
                    continue;
                }

                switch ((TestCommand)tc)
                {
                    // The start handler reads fixed positions from the start of the array and
                    // returns the index of the next unread field.
                    case TestCommand.StartSpecialTest:
                        i = HandleStartTestMessage(fields);
                        break;

                    case TestCommand.SpecialTestUpdateSuccess:
                        TestAcceptingInput = true;
                        TestSelectionEnabled = true;
                        ProgressText = Resources.TestCompleted;
                        // Generating test results
                        if ((testId == 83) || (testId == 82))
                        {
                            if (this.SelectedTest.Id.Trim() == "1")
                            {
                                testResultsDescription += SelectedTest.Value + " " + (SelectedSubTest.Value + ": " + Base.Properties.Resources.TestCompleted) + System.Environment.NewLine;
                            }
                            else
                            {
                                testResultsDescription += SelectedTest.Value + ": " + Base.Properties.Resources.TestCompleted + System.Environment.NewLine;
                            }
                        }

                        // Test 88 always records the subtest name and reads SelectedSubTest for
                        // it.
                        if (testId == 88)
                        {
                            testResultsDescription += SelectedTest.Value + " " + (SelectedSubTest.Value + ": " + Base.Properties.Resources.TestCompleted) + System.Environment.NewLine;
                        }

                        // Steps over the subtest diagnostic number that follows the command.
                        i++; // there is subtest diag number in string.
                        break;

                    case TestCommand.SpecialTestUpdateFailure:
                        TestAcceptingInput = true;
                        TestSelectionEnabled = true;
                        ProgressText = Resources.TestFailed;
                        // Generating test results
                        if ((testId == 83) || (testId == 82))
                        {
                            if (this.SelectedTest.Id.Trim() == "1")
                            {
                                testResultsDescription += SelectedTest.Value + " " + (SelectedSubTest.Value + ": " + Base.Properties.Resources.TestFailed) + System.Environment.NewLine;
                            }
                            else
                            {
                                testResultsDescription += SelectedTest.Value + ": " + Base.Properties.Resources.TestFailed + System.Environment.NewLine;
                            }
                        }

                        if (testId == 88)
                        {
                            testResultsDescription += SelectedTest.Value + " " + (SelectedSubTest.Value + ": " + Base.Properties.Resources.TestFailed) + System.Environment.NewLine;
                        }

                        i++; // there is subtest diag number in string.
                        break;

                    // The next field is the extended code, followed by one value field. An unknown
                    // code uses only the code field.
                    case TestCommand.SetLabel:
                        switch (int.Parse(fields[i++]))
                        {
                            case ExtendedTestCommand.SetStartButtonLabel:
                                StartText = fields[i++];
                                break;

                            case ExtendedTestCommand.EnableTestStartButton:
                                StartTestEnabled = int.Parse(fields[i++]) != 0;
                                break;
                            case ExtendedTestCommand.EnableTestQuitButton:
                                QuitTestEnabled = int.Parse(fields[i++]) != 0;
                                break;
                            case ExtendedTestCommand.SetProgressText:
                                ProgressText = fields[i++]; // Multistring parameter.
                                break;
                            case ExtendedTestCommand.SetCurrentTestStep:
                                ProgressText = fields[i++]; // Multistring parameter.
                                break;
                        }

                        break;
                }
            } // end while
        }

        /// <summary>
        /// Expected fields: [2] datapoint id, [3] category id, [4] test id, [5] choice count, then
        /// description/id pairs. Next comes the subtest group count, then for each group a parent
        /// id, an item count and description/id pairs.
        /// </summary>
        private int HandleStartTestMessage(string[] fields)
        {
            TestAcceptingInput = true;
            uint id = uint.Parse(fields[2]);
            Datapoint = Module.CreateDatapoint(id);
            Datapoint.UpdateDescriptions();

            int i = 2;

            var associatedCategoryId = int.Parse(fields[++i]);
            PopulateAssociatedParameters(associatedCategoryId);

            testId = int.Parse(fields[++i]);

            var choiceCount = int.Parse(fields[++i]);
            // For example, [5]=2, "Install","1","Remove","2", then 1, "1", 2,
            // "Clutch","10","Gear","11" gives two tests, subtests Clutch(10) and Gear(11) under
            // choice 1, and a return value of 17.
            for (int j = 0; j < choiceCount; j++)
            {
                var description = fields[++i];
                var choiceId = uint.Parse(fields[++i]);
                var item = new EnumItem(choiceId.ToString(), description);
                // Choices are appended, so a second start message adds to the list rather than
                // replacing it.
                AvailableTests.Add(item);
            }

            var subChoiceCount = int.Parse(fields[++i]);
            for (int j = 0; j < subChoiceCount; j++)
            {
                var parentId = int.Parse(fields[++i]);
                var numItems = int.Parse(fields[++i]);
                var itemList = new List<EnumItem>();
                for (int k = 0; k < numItems; k++)
                {
                    var description = fields[++i];
                    var choiceId = uint.Parse(fields[++i]);
                    var item = new EnumItem(choiceId.ToString(), description);
                    itemList.Add(item);
                }

                if (childList.ContainsKey(parentId))
                {
                    childList[parentId] = itemList;
                }
                else
                {
                    childList.Add(parentId, itemList);
                }
            }

            // Selecting the first test runs UpdateView if the selection changed.
            SelectedTest = AvailableTests.FirstOrDefault();
            // Shows subtests only when the selected test's choice id has any.
            SubTestVisible = SelectedTest != null && childList.TryGetValue(int.Parse(SelectedTest.Id), out var selectedSubTests) && selectedSubTests.Count > 0;
            Module.SubscribeDatapoints(DatapointsSubscribed);
            i++;
            // Moves one past the last field read, so the loop continues with the next command.
            return i;
        }

        /// <summary>
        /// The selected test's id must parse as an integer. Its subtests are copied in and the
        /// first one is selected. With no subtests, the list is hidden and the subtest is cleared.
        /// </summary>
        private void UpdateView()
        {
            this.AvailableSubTests.Clear();
            int choiceId = int.Parse(this.SelectedTest.Id);
            if (this.childList.ContainsKey(choiceId))
            {
                foreach (var subTest in this.childList[choiceId])
                {
                    this.AvailableSubTests.Add(subTest);
                }

                this.SubTestVisible = true;
                this.SelectedSubTest = this.AvailableSubTests.FirstOrDefault();
            }
            else
            {
                this.SubTestVisible = false;
                this.SelectedSubTest = null;
            }
        }
        protected override void OnStart()
        {
            // Disallow further updates until server says it is okay
            TestAcceptingInput = false;
            TestSelectionEnabled = false;

            // When no subtest is selected, 255 is sent in its place.
            string subTestId = this.SelectedSubTest == null ? ((int)byte.MaxValue).ToString() : this.SelectedSubTest.Id;

            // Specify the special test start command and the number of children.
            string start = string.Format("{0:d}§{1:d}§{2:d}§", TestCommand.SpecialTestStartResponse, this.SelectedTest.Id, subTestId);

            // The ids are strings, so the "d" format doesn't apply. For example, test "1" with no
            // subtest sends "<code>§1§255§".
            Module.SendMessageResponse(0, start);

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }
        protected override void OnQuit()
        {
            // Nothing is saved unless Start was pressed at least once. The saved description is
            // null if no result was reported.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                var vehicleHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                vehicleHistoryStorage.AddTestResult(testResult);
            }
            
            base.OnQuit();
        }
    }
}
