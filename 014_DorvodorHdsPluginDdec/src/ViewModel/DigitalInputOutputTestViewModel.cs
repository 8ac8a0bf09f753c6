/*
 * Drives a test that switches one digital pin between two states and logs the outcome. A
 * SetCategory packet supplies a test id, which picks the pin and state categories.
 * PopulateDatapoints pairs their datapoints by position into records, SubscribeDatapoints watches
 * the state side, and PopulateUserSelections builds the pick list and shows the first row. The
 * user picks a row and checks the open or ground option, then OnStart sends the chosen row and
 * target state to the module, while incoming state datapoints refresh ActualValue. TestComplete
 * and MessageBox packets each append a line to the result text, which Cleanup saves to vehicle
 * history only once a start has been sent.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ddec.Model;
using Dorvodor.Hds.Plugin.Ddec.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Dorvodor.Hds.Plugin.Ddec.ViewModel
{
    ///<summary>
    ///This class defines the functionalities of digital input output test
    ///</summary>
    public class DigitalInputOutputTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Index into both records and Enumerations; the same position names one pin/state pair in
        /// each list.
        /// </summary>
        private int selectedItemIndex;
        /// <summary>
        /// Test id from the SetCategory packet; it selects the category ids and, for 116, the
        /// On/Off wording.
        /// </summary>
        private int testId;
        private bool allowUserInput;
        /// <summary>
        /// Set only for test id 116 and never cleared; it makes OnStart send the row index instead
        /// of the state datapoint id.
        /// </summary>
        private bool isDdec5Test;
        private bool groundChecked;
        private bool openChecked;
        /// <summary>
        /// Lines appended by AddTestResults, one per completed or failed run; it starts as null,
        /// which string concatenation treats as empty.
        /// </summary>
        private string testResultDescription;
        private string groundText = string.Empty;
        private string openText = string.Empty;
        private string function = string.Empty;
        private string actualValue = string.Empty;
        /// <summary>
        /// Pin/state pairs in category order, built by PopulateDatapoints; handlers index it by
        /// SelectedItemIndex, so that row must exist before the index is used.
        /// </summary>
        private readonly List<DigitalInputOutputRecordModel> records = new List<DigitalInputOutputRecordModel>();
        /// <summary>
        /// Created on the first accepted start; Cleanup writes to vehicle history only when it
        /// exists.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        public DigitalInputOutputTestViewModel()
        {
            ProgressText = string.Empty;
            // Design-time sample text so the designer shows both options with input enabled.
            if (IsInDesignMode)
            {
                AllowUserInput = true;
                GroundText = "Ground";
                OpenText = "Open";
            }
        }

        ///<summary>
        ///Sets and gets the enumerations.
        ///</summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }

        ///<summary>
        ///Sets and gets the selected item.
        ///</summary>
        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {
                // UpdateView runs only when the index actually changes, so reselecting the same
                // row keeps the current check state.
                if (Set(() => SelectedItemIndex, ref selectedItemIndex, value))
                {
                    UpdateView(value);
                }
            }
        }

        ///<summary>
        ///Sets and gets the function.
        ///</summary>
        public string Function
        {
            get { return function; }
            set { Set(() => Function, ref function, value); }
        }

        ///<summary>
        ///Sets and gets the ActualValue
        ///</summary>
        public string ActualValue
        {
            get { return actualValue; }
            set { Set(() => ActualValue, ref actualValue, value); }
        }

        ///<summary>
        ///Sets and gets the AllowUserInput
        ///</summary>
        public bool AllowUserInput
        {
            get { return allowUserInput; }
            set { Set(() => AllowUserInput, ref allowUserInput, value); }
        }

        ///<summary>
        ///Sets and gets the OpenText
        ///</summary>
        public string OpenText
        {
            get { return openText; }
            set { Set(() => OpenText, ref openText, value); }
        }
        ///<summary>
        ///Sets and gets the GroundText
        ///</summary>
        public string GroundText
        {
            get { return groundText; }
            set { Set(() => GroundText, ref groundText, value); }
        }

        ///<summary>
        ///Sets and gets the OpenChecked
        ///</summary>
        public bool OpenChecked
        {
            get { return openChecked; }
            set
            {
                // When checked, Start is enabled only if the pin does not already read as the open
                // text, so a command that would change nothing cannot be started; unchecking
                // leaves StartTestEnabled as it was.
                if (Set(() => OpenChecked, ref openChecked, value))
                {
                    if (value)
                    {
                        if (ActualValue.Equals(OpenText))
                        {
                            StartTestEnabled = false;
                        }
                        else
                        {
                            StartTestEnabled = true;
                        }

                        ProgressText = string.Empty;
                    }
                }
            }
        }

        ///<summary>
        ///Sets and gets the GroundChecked
        ///</summary>
        public bool GroundChecked
        {
            get { return groundChecked; }
            set
            {
                // Mirrors OpenChecked: Start stays disabled while the actual value already equals
                // the ground text.
                if (Set(() => GroundChecked, ref groundChecked, value))
                {
                    if (value)
                    {
                        if (ActualValue.Equals(GroundText))
                        {
                            StartTestEnabled = false;
                        }
                        else
                        {
                            StartTestEnabled = true;
                        }

                        ProgressText = string.Empty;
                    }
                }
            }
        }
        ///<summary>
        ///Parse the string specimen that empty when set the category request packet
        ///</summary>
        public override void ParseMessage(string[] fields)
        {
            // Empty packets are ignored, and a first field that is not a number fails TryParse and
            // does nothing.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0])) return;

            if (int.TryParse(fields[0], out int packetNumber))
            {
                switch (packetNumber)
                {
                    case (int)Entities.TestCommand.SetCategory:
                        {
                            // Field 2 is the datapoint id used for the test title. Field 3 is the
                            // test id that PopulateDatapoints and PopulateUserSelections read, so
                            // it must be stored before they run.
                            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
                            Datapoint.UpdateDescriptions();
                            testId = int.Parse(fields[3]);
                            PopulateDatapoints();
                            SubscribeDatapoints();
                            PopulateUserSelections();
                            // Attached after the records exist, because the handler indexes
                            // records by SelectedItemIndex.
                            Module.DatapointReceived += Module_DatapointReceived;
                        }
                        break;
                    case (int)Entities.TestCommand.TestComplete:
                        {
                            ProgressText = fields[1];
                            // The reported value is replaced by the commanded state before
                            // logging, so the result line names the state the pin was switched to.
                            ActualValue = GroundChecked ? GroundText : OpenText;
                            AddTestResults(testSuccessful: true);
                        }
                        break;
                    case (int)Entities.TestCommand.MessageBox:
                        {
                            ProgressText = fields[1];
                            // A module message box is logged as a failed run for the selected row.
                            AddTestResults(testSuccessful: false);
                        }
                        break;
                }
            }
        }
        ///<summary>
        ///Add test results in description.
        /// <param name="testSuccessful">Indicate the test status.</param>
        ///</summary>
        private void AddTestResults(bool testSuccessful)
        {
            // Each line is the row's list text, a colon, the actual value, then the Successful
            // resource text or the Failed text plus a period, ending with a newline.
            testResultDescription += Enumerations[SelectedItemIndex].Value + ": " + ActualValue + " ";
            testResultDescription += testSuccessful ? Dorvodor.Hds.Plugin.Base.Properties.Resources.Successful + Environment.NewLine : Dorvodor.Hds.Plugin.Base.Properties.Resources.Failed + "." + Environment.NewLine;
        }

        ///<summary>
        ///This method populate the user selections based on the test suite
        ///</summary>
        public void PopulateUserSelections()
        {
            // Test id 116 uses On/Off wording and every other id uses Open/Ground. These texts are
            // later compared with ActualValue, so they must match what the state datapoints
            // report.
            if (testId == 116)
            {
                isDdec5Test = true;
                OpenText = Properties.Resources.On;
                GroundText = Properties.Resources.Off;
            }
            else
            {
                OpenText = Resources.Open;
                GroundText = Resources.Ground;
            }

            Enumerations = new ObservableCollection<EnumItem>();
            // Entry ids are the row indexes as strings, so a position in Enumerations matches
            // SelectedItemIndex.
            Enumerable.Range(0, records.Count).ToList().ForEach(index =>
            {
                Enumerations.Add(new EnumItem(index.ToString(), records[index].Pin.Datapoint.LongDescription + " - " + records[index].Pin.Datapoint.ValueWithUnit));
            });

            RaisePropertyChanged(() => Enumerations);

            //By default will be the first selected value
            if (records.Count > 0)
            {
                // Called directly because SelectedItemIndex is already 0, and its setter would
                // skip UpdateView when the value does not change.
                UpdateView(0);
            }
        }

        ///<summary>
        ///This method used to process and show the valid value and range for the selected index property 
        ///</summary>
        public void UpdateView(int index)
        {
            IXvdsDatapoint pin = records[index].Pin.Datapoint;
            IXvdsDatapoint state = records[index].State.Datapoint;
            // Both datapoints are refreshed so that Function and ActualValue show current values
            // for the newly picked row.
            pin.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            state.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            Function = pin.ValueWithUnit;
            ActualValue = state.ValueWithUnit;
            // Start stays off until an option is checked; in this class only the check setters
            // turn it back on.
            StartTestEnabled = false;
            ProgressText = string.Empty;
            // The function text is upper-cased first, so this matches only when the resource text
            // is itself upper case.
            if (Function.ToUpper().Equals(Resources.NotConfigured))
            {
                AllowUserInput = false;
                return;
            }

            AllowUserInput = true;
            // Clearing both options forces a fresh choice for the new row; setting them to false
            // does not touch StartTestEnabled.
            OpenChecked = false;
            GroundChecked = false;
        }
        ///<summary>
        ///This method subscribes the datapoints
        ///</summary>
        public void SubscribeDatapoints()
        {
            // Only state datapoints are subscribed; pin values are refreshed only when a row is
            // shown.
            Module.SubscribeDatapoints(records.Select(record => record.State.Datapoint).ToArray());
            DatapointsSubscribed.AddRange(records.Select(record => record.State.Datapoint));
        }

        ///<summary>
        ///This method initializes the pins and state datapoints
        ///</summary>
        public void PopulateDatapoints()
        {
            // The category ids come from testId, so ParseMessage must store it before this runs;
            // unknown ids yield 0 for both.
            GetCategoryForPinAndState(out int categoryIdForPins, out int categoryIdForState);

            var listDatapointsPins = Module.GetCategoryById(categoryIdForPins).GetDatapoints().ToList();
            listDatapointsPins.ForEach(datapoint => datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units));
            var listDatapointsState = Module.GetCategoryById(categoryIdForState).GetDatapoints().ToList();
            listDatapointsState.ForEach(datapoint => datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units));
            // Rows are paired by position, with the count taken from the pin list, so the state
            // category needs at least as many datapoints.
            Enumerable.Range(0, listDatapointsPins.Count).ToList().ForEach((index) =>
            {
                records.Add(new DigitalInputOutputRecordModel(new Common.Models.DatapointModel(listDatapointsPins[index]), new Common.Models.DatapointModel(listDatapointsState[index])));
            });
        }
        /// <summary>
        /// Returns the category id for pins and state
        /// </summary>
        /// <param name="categoryIdForPins">Category id of the pins</param>
        /// <param name="categoryIdForState">Category id of the state</param>
        public void GetCategoryForPinAndState(out int categoryIdForPins, out int categoryIdForState)
        {
            categoryIdForState = 0;
            categoryIdForPins = 0;

            // Test id 108 reads pins from category 112 and states from 186, and 116 reads pins
            // from 135 and states from 136; any other id leaves both at 0.
            switch (testId)
            {
                case 108:
                    {
                        categoryIdForState = 186;
                        categoryIdForPins = 112;
                        break;
                    }
                case 116:
                    {
                        categoryIdForState = 136;
                        categoryIdForPins = 135;
                        break;
                    }
            }
        }

        private bool VerifyValueRange()
        {
            // With neither option checked, Start does nothing and shows no message.
            if (!(OpenChecked || GroundChecked))
                return false;

            // For example, with Open checked and ActualValue equal to OpenText, the CurrentStateIs
            // dialog shows that value and nothing is sent.
            if ((OpenChecked ? OpenText : GroundText).Equals(ActualValue))
            {
                var messageContent = string.Format(Properties.Resources.CurrentStateIs, ActualValue);
                Messenger.Default.Send(new DialogMessage(messageContent, null)
                {
                    Button = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Asterisk,
                });
                return false;
            }

            return true;
        }

        ///<summary>
        ///This method sends the message response from test suite only
        ///</summary>
        protected override void OnStart()
        {
            if (VerifyValueRange())
            {
                // Open is used when it is checked; otherwise ground is used.
                string status = OpenChecked ? OpenText : GroundText;
                string value;

                if (isDdec5Test)
                {
                    // The reply layout is 1§row§actual§target§pin description§; for row 2 reading
                    // Open with Ground as the target, it is 1§2§Open§Ground§ followed by the pin
                    // description and §.
                    value = string.Format("{0}§{1}§{2}§{3}§{4}§", 1.ToString(), SelectedItemIndex, ActualValue, status, records[SelectedItemIndex].Pin.Datapoint.LongDescription);
                }
                else
                {
                    // Same layout, but the second field carries the selected state datapoint's id
                    // instead of the row index.
                    value = string.Format("{0}§{1}§{2}§{3}§{4}§", 1.ToString(), records[SelectedItemIndex].State.Datapoint.Id, ActualValue, status, records[SelectedItemIndex].Pin.Datapoint.LongDescription);
                }

                if (testResult == null)
                {
                    // Titled with the test datapoint's description from SetCategory and created
                    // only once, so every later run adds to the same result.
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }

                Module.SendMessageResponse((short)Entities.ResponseCommand.Success, value);
            }
        }
        ///<summary>
        ///This event occurs when recive a datapoint from the plugin.
        ///</summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only updates for the selected row's state datapoint change the display; updates for
            // other subscribed rows are ignored here.
            if (records[SelectedItemIndex].State.Datapoint.Id == e.Datapoint.Id)
            {
                ActualValue = e.Datapoint.ValueWithUnit;
            }
        }

        ///<summary>
        ///This method updates the test result , unsubscribe the events.
        ///</summary>
        public override void Cleanup()
        {
            if (testResult != null)
            {
                // The result is saved only if a start was sent; the handler is detached either
                // way.
                testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>()
                .AddTestResult(testResult);
            }

            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
