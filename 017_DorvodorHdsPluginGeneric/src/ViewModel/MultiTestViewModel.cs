/*
 * Drives a generic test screen from '§'-delimited text messages. ParseMessage reads command
 * numbers that set the start and quit button text and state, the progress text, a progress bar and
 * a list of selectable tests. A 201 message loads the test datapoint, its associated parameters
 * and the tests to choose from, then subscribes datapoints; 113 messages can add tests one at a
 * time. OnStart sends the selected test's id back to the module and creates a vehicle history
 * result on the first start. Messages 206 and 217 append lines to the result text, and OnQuit
 * stores the result.
 */
using CommonServiceLocator;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class MultiTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Gives tests added by 113 messages their Ids: the first gets "0", the next "1", and so
        /// on.
        /// </summary>
        private int listItemCount = 0;
        /// <summary>
        /// Lines appended by 206 and 217 messages, copied into the result by OnQuit.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created on the first start and stored by OnQuit.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        private EnumItem selectedTest;
        private bool testProgressVisible;
        private int testProgressMin;
        private int testProgressMax;
        private int testProgress;
        private bool testSelectionVisible;
        private bool testSelectionEnabled;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiTestViewModel() : base()
        {
            // Selection, progress and both buttons start visible and enabled, so a test can be
            // picked before any message arrives.
            TestSelectionVisible = true;
            TestSelectionEnabled = true;
            TestProgressVisible = true;

            this.StartText = Base.Properties.Resources.Start;
            this.StartTestEnabled = true;
            this.QuitTestEnabled = true;
            this.AvailableTests = new ObservableCollection<EnumItem>();
            this.ProgressText = Resources.ClickItemAndPressStart;

            // At design time sample tests and a half-full progress bar give the view something to
            // render.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                // Create design time view models
                this.AvailableTests = new ObservableCollection<EnumItem>()
                {
                    new EnumItem("111", "First Test"),
                    new EnumItem("222", "Second Test"),
                    new EnumItem("333", "Solenoid Test"),
                };
                this.TestProgressMinimum = 0;
                this.TestProgressMaximum = 100;
                this.TestProgressValue = 50;
                this.StartText = Base.Properties.Resources.Enable;

            }
        }

        /// <summary>
        /// Gets the list of test choices.
        /// </summary>
        public ObservableCollection<EnumItem> AvailableTests { get; private set; }

        /// <summary>
        /// Sets and gets the SelectedTest property.  
        /// </summary>
        public EnumItem SelectedTest
        {
            get
            {
                return selectedTest;
            }
            set
            {
                // Set returns true only when the value changed, so selecting the same test again
                // keeps the current progress text.
                if (Set(ref selectedTest, value))
                {
                    this.ProgressText = Resources.ClickItemAndPressStart;
                }
            }
        }

        /// <summary>
        /// Sets and gets the TestProgressVisible property.  
        /// </summary>
        public bool TestProgressVisible
        {

            get
            {
                return this.testProgressVisible;
            }

            set
            {
                Set(ref this.testProgressVisible, value);
            }
        }

        /// <summary>
        /// Sets and gets the TestProgressMinimum property.  
        /// </summary>
        public int TestProgressMinimum
        {

            get
            {
                return this.testProgressMin;
            }

            set
            {
                Set(ref this.testProgressMin, value);
            }
        }

        /// <summary>
        /// Sets and gets the TestProgressMaximum property.  
        /// </summary>
        public int TestProgressMaximum
        {

            get
            {
                return this.testProgressMax;
            }

            set
            {
                Set(ref this.testProgressMax, value);
            }
        }

        /// <summary>
        /// Sets and gets the TestProgressValue property.  
        /// </summary>
        public int TestProgressValue
        {

            get
            {
                return this.testProgress;
            }

            set
            {
                Set(ref this.testProgress, value);
            }
        }

        /// <summary>
        /// Sets and gets the TestSelectionVisible property.  
        /// </summary>
        public bool TestSelectionVisible
        {

            get
            {
                return this.testSelectionVisible;
            }

            set
            {
                Set(ref this.testSelectionVisible, value);
            }
        }

        /// <summary>
        /// Sets and gets the TestSelectionEnabled property.  
        /// </summary>
        public bool TestSelectionEnabled
        {

            get
            {
                return this.testSelectionEnabled;
            }

            set
            {
                Set(ref this.testSelectionEnabled, value);
            }
        }

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public override void ParseMessage(string[] fields)
        {
            // Set on every call, even for an empty message, which re-enables input after OnStart
            // cleared it.
            TestAcceptingInput = true; // At least one message from DLL was received.
            // An empty array or an empty first field is ignored.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }


            int fieldCtr = 0;

            while (fieldCtr < fields.Length)
            {
                string parm;
                // A field that is not an integer is skipped along with the field after it.
                if (!int.TryParse(fields[fieldCtr++], out int command))
                {
                    fieldCtr++;
                }
                else
                {
                    switch (command)
                    {
                        case 201: // Start Test
                            fieldCtr = this.HandleStartTestMessage(fields);
                            break;
                        // The field right after the command is skipped. If another field follows
                        // and is not an integer, it becomes the progress text and is skipped as
                        // well. With no such field the test counts as completed: ["206","0","Step
                        // 2"] shows "Step 2", while ["206","Done"] records "Done" under the
                        // selected test's name.
                        case 206: // Update Successful
                            fieldCtr++;
                            if (fields.Length > fieldCtr)
                            {
                                parm = fields[fieldCtr];
                                if (!int.TryParse(parm, out _))
                                {
                                    ProgressText = parm;
                                }
                            }
                            else
                            {
                                ProgressText = Base.Properties.Resources.TestCompleted;
                                // Operator precedence puts the newline only in the false branch,
                                // so "name: " is followed directly by the next line. If no test is
                                // selected, the name is empty.
                                testResultsDescription += TestSelectionVisible ? SelectedTest?.Value + ": " : Base.Properties.Resources.TestStarted + Environment.NewLine;
                                // Records fields[1], the field right after a command at fields[0],
                                // when one exists; otherwise it records the progress text.
                                testResultsDescription += fields.Length > 1 ? fields[1] + Environment.NewLine : ProgressText + Environment.NewLine;
                            }
                            fieldCtr++;
                            break;
                        case 217: // Update Failed
                            ProgressText = Base.Properties.Resources.TestFailed;
                            fieldCtr++;
                            // Records one line: the selected test's name and the failure text, or
                            // the failure text alone when selection is hidden.
                            testResultsDescription += TestSelectionVisible ? SelectedTest?.Value + ": " + ProgressText + Environment.NewLine : ProgressText + Environment.NewLine;
                            break;
                        case 105: // Start Test text
                            StartText = fields[fieldCtr++];
                            break;
                        case 107: //Start Test enabled
                            // Any nonzero number enables the button; 0 disables it.
                            StartTestEnabled = Int32.Parse(fields[fieldCtr++]) != 0;
                            break;
                        case 106:
                            QuitText = fields[fieldCtr++];  // Quit Test text
                            break;
                        case 108: // Quit Test enabled
                            QuitTestEnabled = Int32.Parse(fields[fieldCtr++]) != 0;
                            break;
                        case 103: // Progress Text
                        case 208: // Test Instructions
                            ProgressText = fields[fieldCtr++];
                            break;
                        case 109: // Progress Visible
                            TestProgressVisible = Int32.Parse(fields[fieldCtr++]) != 0;
                            break;
                        case 110: // Progress data
                            // Checks the number of fields that remain after the command.
                            // Continue moves on without reading anything else.
                            if (fields.Length - fieldCtr < 3)
                            {
                                continue;  // No data to be handled.
                            }
                            // Values are read in the order maximum, minimum, then value:
                            // ["110","100","0","50"] sets the range 0 to 100 and the value to 50.
                            // An out-of-range value is dropped after the new range has already
                            // been applied.
                            this.TestProgressMaximum = Int32.Parse(fields[fieldCtr++]);
                            this.TestProgressMinimum = Int32.Parse(fields[fieldCtr++]);
                            parm = fields[fieldCtr++];
                            int progress = Int32.Parse(parm);
                            if (progress < this.TestProgressMinimum || progress > this.TestProgressMaximum)
                            {
                                continue;  // Invalid data.
                            }
                            TestProgressValue = progress;
                            break;
                        case 113: // Parameter List for Test Select
                            // Each 113 message adds one named test and resets the selection to the
                            // first test.
                            EnumItem newItem = new EnumItem(listItemCount.ToString(), fields[fieldCtr++]);
                            AvailableTests.Add(newItem);
                            // Set the default values.
                            listItemCount++;
                            this.SelectedTest = AvailableTests.FirstOrDefault();
                            break;
                        case 114: // Parameter List Enable for Test Select
                            // Unlike the other flags, only a value of 1 disables selection; any
                            // other number enables it.
                            TestSelectionEnabled = Int32.Parse(fields[fieldCtr++]) != 1;
                            break;
                        case 116: // Visible for Test Select
                            TestSelectionVisible = Int32.Parse(fields[fieldCtr++]) != 0;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads fixed positions: fields[2] is the datapoint id, fields[3] the parameter count,
        /// fields[4] is not read, fields[5] the test count, and then that many test ids follow.
        /// ["201","a","900","0","b","2","31","32"] adds tests with Ids "31" and "32", labelled by
        /// their long descriptions, and returns 8.
        /// </summary>
        private int HandleStartTestMessage(string[] fields)
        {
            this.Datapoint = this.Module.CreateDatapoint(UInt32.Parse(fields[2]));
            this.Datapoint.UpdateDescriptions();

            int fieldCtr = 2;

            // Associated parameter count
            var parameterCount = Int32.Parse(fields[++fieldCtr]);
            // Get the associated data.
            this.PopulateAssociatedParameters(parameterCount);

            ++fieldCtr;
            var testCount = Int32.Parse(fields[++fieldCtr]);
            for (int indx = 0; indx < testCount; indx++)
            {
                var testVDSID = UInt32.Parse(fields[++fieldCtr]);
                var testDatapoint = this.Module.CreateDatapoint(testVDSID);
                testDatapoint.UpdateDescriptions();
                // The Id is the test's datapoint id as text, which OnStart sends back when that
                // test is chosen.
                var newItem = new EnumItem(testVDSID.ToString(), testDatapoint.LongDescription);
                AvailableTests.Add(newItem);
            }

            // Set the default values.
            this.SelectedTest = AvailableTests.FirstOrDefault();
            // Runs after the associated parameters are populated, so the subscription covers them.
            this.Module.SubscribeDatapoints(this.DatapointsSubscribed);

            fieldCtr++;
            return fieldCtr;
        }

        protected override void OnStart()
        {
            // Input stays blocked until ParseMessage handles the next message.
            TestAcceptingInput = false;
            string response;
            // With selection visible, the selected test's Id is added after the command; when it
            // is hidden, only the command is sent.
            if (TestSelectionVisible)
            {
                response = string.Format(
                    "{0:d}§{1:d}§",
                    TestCommand.StartTest, 
                    GetSelectedItemId(SelectedTest?.Value)); 
            }
            else
            {
                response = string.Format(
                    "{0:d}§",
                    TestCommand.StartTest);
            }
            
            Module.SendMessageResponse(0, response);

            if (testResult == null)
            {
                // Only the first start creates the result, named from the datapoint set by the 201
                // message.
                testResult = new VehicleHistoryTestResult(base.Datapoint.LongDescription, null);
            }
        }

        protected override void OnQuit()
        {
            // A result exists only if the test was started; the lines gathered so far become its
            // description.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;

                ServiceLocator.Current
                    .GetInstance<IVehicleHistoryStorage>()
                    .AddTestResult(testResult);

            }

            base.OnQuit();
        }

        private string GetSelectedItemId(string selected)
        {
            // Looks up a test by its display text and returns the Id of the first match, so tests
            // with the same text resolve to the first. With no match it returns an empty string.
            for (int i = 0; i < this.AvailableTests.Count; ++i)
            {
                if (this.AvailableTests[i].Value == selected)
                {
                    return this.AvailableTests[i].Id;
                }
            }
            return string.Empty;
        }
    }
}
