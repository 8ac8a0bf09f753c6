/*
 * Lets the user engage or disengage a selected actuator and logs each outcome for vehicle history.
 * A start message from the module fills the test list and subscribes datapoints, and choosing a
 * test shows or hides the disengage control. Engage and Disengage each send one command to the
 * module and disable every control until a success or failure message enables them again and adds
 * a line naming the test and action. OnQuit stores those lines as one history entry, but only if
 * some action was sent.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torronix.Properties;
using Dorvodor.VehicleHistory.Data;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Entities;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class TorronixClutchCylinderViewModel : PluginViewModelBase
    {
        private int testId;

        /// <summary>
        /// Each item's Id is the parameter id as a string and its Value is the test name, both read
        /// from the start message.
        /// </summary>
        private EnumItem selectedTest;
        public ObservableCollection<EnumItem> AvailableTests
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by OnEngage or OnDisengage and used in the result line written when the module
        /// replies.
        /// </summary>
        private string selectedAction = string.Empty; // Engaged/Disengaged

        private bool engageEnabled;
        private bool disengageEnabled;
        private bool disengageVisible;
        private bool testSelectionEnabled;

        /// <summary>
        /// SelectedTest, has a large impact on the ViewModel's properties
        /// </summary>
        public EnumItem SelectedTest
        {
            get { return this.selectedTest; }
            set
            {
                // Set returns true only on a real change, so selecting the same item again does
                // not clear ProgressText.
                if (Set(ref this.selectedTest, value))
                {
                    UpdateViewOnSelection();
                }
            }
        }

        /// <summary>
        /// Selection of available tests is currently allowed
        /// </summary>
        public bool TestSelectionEnabled
        {
            get { return testSelectionEnabled; }
            set { Set(ref testSelectionEnabled, value); }
        }
        /// <summary>
        /// Engage is currently allowed
        /// </summary>
        public bool EngageEnabled
        {
            get { return engageEnabled; }
            set { Set(ref engageEnabled, value); }
        }
        /// <summary>
        /// Disengage is currently allowed
        /// </summary>
        public bool DisengageEnabled
        {
            get { return disengageEnabled; }
            set { Set(ref disengageEnabled, value); }
        }
        /// <summary>
        /// Disengage is visible for comm tests
        /// </summary>
        public bool IsDisengageVisible
        {
            get { return disengageVisible; }
            set { Set(ref disengageVisible, value); }
        }

        public RelayCommand EngageCommand => engageCommand ?? (engageCommand = new RelayCommand(OnEngage));
        private RelayCommand engageCommand;

        public RelayCommand DisengageCommand => disengageCommand ?? (disengageCommand = new RelayCommand(OnDisengage));
        private RelayCommand disengageCommand;

        private string testResultsDescription;

        private VehicleHistoryTestResult testResult;

        public TorronixClutchCylinderViewModel() : base()
        {
            //Our test currently doesn't handle a Disengage -> Engage. So Disengage needs to be always visible. Since Engage is a destructive act in Torronix.
            IsDisengageVisible = true;
            //Initialize buttons to be enabled, they will be changed depending on messages sent by Torronix
            DisengageEnabled = true;
            EngageEnabled = true;
            TestSelectionEnabled = true;

            //our dropdown menu datasource
            AvailableTests = new ObservableCollection<EnumItem>();

            if (IsInDesignModeStatic)
            {
                //set up defaults then we can see all the dropped views
                IsDisengageVisible = true;
            }
        }

        public override void ParseMessage(string[] fields)
        {
            // Fields are read as a stream of type indicators. A start message consumes its whole
            // layout through the returned index, but success and failure consume only the
            // indicator, so any following fields are read as further indicators.
            TestAcceptingInput = true;
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }
            int fieldIndex = 0;
            while(fieldIndex < fields.Length)
            {
                int typeIndicator;
                if (!int.TryParse(fields[fieldIndex++], out typeIndicator))
                {
                    // A non-numeric indicator skips that field and the one after it; for example,
                    // fields "x" and "5" resume reading at index 2.
                    ++fieldIndex;
                    continue;
                }
                switch (typeIndicator)
                {
                    case (int)TestCommand.TestCommandStartProc:
                        {
                            // HandleStartTestMessage reads by absolute position from fields[2], so
                            // a start indicator is read correctly only when it sits at fields[0].
                            fieldIndex = HandleStartTestMessage(fields);
                            break;
                        }
                    case (int)TestCommand.TestCommandSuccessfulUpdate:
                        {
                            TestAcceptingInput = true;
                            EngageEnabled = true;
                            DisengageEnabled = true;
                            TestSelectionEnabled = true;
                            ProgressText = BaseResources.TestCompleted;
                            // Reads SelectedTest.Value, so a test must already be selected; the
                            // line reads test name, action, then outcome.
                            testResultsDescription += $"{this.SelectedTest.Value} {this.selectedAction}: {BaseResources.TestCompleted}{System.Environment.NewLine}";
                            break;
                        }
                    case (int)TestCommand.TestCommandRequestFailed:
                        {
                            TestAcceptingInput = true;
                            EngageEnabled = true;
                            DisengageEnabled = true;
                            TestSelectionEnabled = true;
                            ProgressText = BaseResources.TestFailed;
                            testResultsDescription += $"{this.SelectedTest.Value} {this.selectedAction}: {BaseResources.TestFailed}{System.Environment.NewLine}";

                            break;
                        }
                    default:
                    {
                      break;  
                    }
                }
            }
            
        }

        private int HandleStartTestMessage(string[] fields)
        {
            // Layout: fields[2] datapoint id, fields[3] position, fields[4] test id, fields[5]
            // test count, then name and id pairs. With a count of 2, the pairs fill fields[6] to
            // fields[9] and 10 is returned, which ends the loop for a ten-field message.
            TestAcceptingInput = true;

            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();

            int fieldIndex = 2;
            int position = int.Parse(fields[++fieldIndex]);

            //Set up user friendly parameter items, and drop down box
            PopulateAssociatedParameters(position);
            testId = int.Parse(fields[++fieldIndex]);

            int numTests = int.Parse(fields[++fieldIndex]);
            for (int i = 0; i < numTests; i++)
            {
                string testName = fields[++fieldIndex];
                uint parameterId = uint.Parse(fields[++fieldIndex]);
                EnumItem testItem = new EnumItem(parameterId.ToString(), testName);
                AvailableTests.Add(testItem);
            }
            // Choosing the first item runs UpdateViewOnSelection; with no tests the selection is
            // null.
            this.SelectedTest = AvailableTests.FirstOrDefault();

            Module.SubscribeDatapoints(DatapointsSubscribed);
            return ++fieldIndex;
        }

        /// <summary>
        /// Current selection needs to change the view.
        /// </summary>
        private void UpdateViewOnSelection()
        {
            ProgressText = string.Empty;
            // Id must parse as an integer; ids other than 0 and 1 leave disengage visibility as it
            // was.
            switch (int.Parse(this.SelectedTest.Id))
            {
                case 0: //Clutch
                {
                    IsDisengageVisible = true;
                    break;
                }
                case 1: //EPS
                {
                    //EPS doesn't allow or need Disengage. 
                    IsDisengageVisible = false;
                    break;
                }
            }                
        }

        private void OnEngage()
        {
            if (this.SelectedTest == null)
            {
                return;
            }
            int engage = 0;
            this.selectedAction = Resources.Engage ?? "";
            // Every control stays disabled until ParseMessage receives a success or failure reply.
            TestAcceptingInput = false;
            EngageEnabled = false;
            DisengageEnabled = false;
            TestSelectionEnabled = false;
            ProgressText = this.SelectedTest.Value + " " + Resources.Engaged;
            // The message is the command, the selected test id, then 0 for engage or 1 for
            // disengage, each followed by §; test id 1 with engage gives the command, then §1§0§.
            string output = $"{(int)ExtendedTestCommand.TestCommandEngageRetDisengage}§{this.SelectedTest.Id}§{engage}§";
            Module.SendMessageResponse(0, output);

            // add a test result for VH.

            if (testResult == null)
            {
                // The result is created on the first action only, so OnQuit writes history only
                // after an action was sent.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void OnDisengage()
        {
            if (this.SelectedTest == null)
            {
                return;
            }
            int disengage = 1;
            this.selectedAction = Resources.Disengage ?? "";
            TestAcceptingInput = false;
            EngageEnabled = false;
            DisengageEnabled = false;
            TestSelectionEnabled = false;
            ProgressText = this.SelectedTest.Value + " " + Resources.Disengaged;
            string output = $"{(int)ExtendedTestCommand.TestCommandEngageRetDisengage}§{this.SelectedTest.Id}§{disengage}§";
            Module.SendMessageResponse(0, output);

            // add a test result for VH.

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

      
        protected override void OnQuit()
        {
            // With no action sent, testResult is null and nothing is stored.
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = testResultsDescription;

                var vhStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();

                vhStorage.AddTestResult(testResult);
            }

            base.OnQuit();
        }
    }
}
