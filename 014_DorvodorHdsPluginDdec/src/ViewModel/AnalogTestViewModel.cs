using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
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
    ///This class used for Analog output status test  
    ///</summary>
    public class AnalogTestViewModel : PluginViewModelBase
    {
        private int categoryIdForPins;
        private int categoryIdForState;
        private string testResultDescription;
        private string command = string.Empty;
        private string range = string.Empty;
        private string function = string.Empty;
        private string acutalValue = string.Empty;
        private int selectedItemIndex;
        private bool allowUserInput;

        /// <summary>
        /// Upper bound checked by VerifyValueRange; UpdateView sets it to 25 or 100 to match the
        /// Range text shown.
        /// </summary>
        private int max = 100;

        /// <summary>
        /// The outgoing packet always carries this many value slots, whatever the number of
        /// records.
        /// </summary>
        private const int MaxRowCount = 6;
        private readonly List<DigitalInputOutputRecordModel> records = new List<DigitalInputOutputRecordModel>();

        private VehicleHistoryTestResult testResult;

        public AnalogTestViewModel()
        {
            Range = "0 - 100";
        }

        ///<summary>
        ///Sets and gets the Enumerations
        ///</summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }
        ///<summary>
        ///Sets and gets the selected item index
        ///</summary>
        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {

                // UpdateView runs only when the index really changes, so selecting the same row
                // again does not clear Command.
                if (Set(() => SelectedItemIndex, ref selectedItemIndex, value))
                    UpdateView(value);
            }
        }

        ///<summary>
        ///Sets and gets the allow user input
        ///</summary>
        public bool AllowUserInput
        {
            get { return allowUserInput; }
            set { Set(() => AllowUserInput, ref allowUserInput, value); }
        }
        ///<summary>
        ///Sets and gets the command
        ///</summary>
        public string Command
        {

            get { return command; }
            set { Set(() => Command, ref command, value); }
        }

        ///<summary>
        ///Sets and gets the range
        ///</summary>
        public string Range
        {
            get { return range; }
            set { Set(() => Range, ref range, value); }
        }
        ///<summary>
        ///Sets and gets the function
        ///</summary>
        public string Function
        {

            get { return function; }
            set { Set(() => Function, ref function, value); }
        }

        ///<summary>
        ///Sets and gets the actual value
        ///</summary>
        public string ActualValue
        {
            get { return acutalValue; }
            set { Set(() => ActualValue, ref acutalValue, value); }
        }

        ///<summary>
        ///Parse the string specimen that created when set the category request packet
        ///</summary>
        public override void ParseMessage(string[] fields)
        {
            // An empty packet or a blank packet number is ignored rather than failing the parse.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0])) return;

            if (int.TryParse(fields[0], out int packetNumber))
            {
                if (packetNumber == (int)Entities.TestCommand.SetCategory)
                {
                    // A SetCategory packet must hold at least six fields: datapoint id at 2, state
                    // category at 4 and pin category at 5.
                    Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
                    Datapoint.UpdateDescriptions();
                    categoryIdForState = int.Parse(fields[4]);
                    categoryIdForPins = int.Parse(fields[5]);

                    // Order matters: records must exist before they are subscribed and before the
                    // selection list is built from them.
                    records.Clear();
                    PopulateDatapoints();
                    SubscribeDatapoints();
                    PopulateUserSelections();
                    // Records are rebuilt and the handler is attached once, whatever the number of
                    // SetCategory packets.
                    Module.DatapointReceived -= Module_DatapointReceived;
                    Module.DatapointReceived += Module_DatapointReceived;
                }
            }
        }

        ///<summary>
        ///Populates the UI based on the selection
        ///</summary>
        public void PopulateUserSelections()
        {
            Enumerations = new ObservableCollection<EnumItem>();

            // Item ids are the record indexes as text, so a list position maps straight to records
            // and SelectedItemIndex.
            Enumerable.Range(0, records.Count).ToList().ForEach(index =>
            {
                Enumerations.Add(new EnumItem(index.ToString(), records[index].Pin.Datapoint.LongDescription + " - " + records[index].Pin.Datapoint.ValueWithUnit));
            });

            RaisePropertyChanged(() => Enumerations);

            //By default will be the first selected value
            if (records.Count > 0)
            {
                // The first row is shown without going through SelectedItemIndex, which stays 0,
                // so the setter does not fire.
                UpdateView(0);
            }
        }

        ///<summary>
        ///This method will process and show the valid value and range for the selected index property 
        ///</summary>
        public void UpdateView(int index)
        {
            // Index must be within records; no bounds check is made here.
            IXvdsDatapoint pin = records[index].Pin.Datapoint;
            IXvdsDatapoint state = records[index].State.Datapoint; ;

            pin.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);

            if (state != null)
            {
                state.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            }

            // The pin's value names the function wired to the output, and it decides whether input
            // is allowed and which range applies.
            Function = pin.ValueWithUnit;
            ActualValue = state.ValueWithUnit;

            // The function text is upper-cased before comparison, so the resource strings are
            // expected in upper case or upper-cased too.
            if (Function.ToUpper().Equals(Resources.NotConfigured))
            {
                Command = string.Empty;
                AllowUserInput = false;
                StartTestEnabled = false;
                return;
            }

            AllowUserInput = true;
            StartTestEnabled = true;

            // Glow plug control is limited to 0-25; every other configured function allows 0-100.
            if (Function.ToUpper().Equals(Resources.GlowPlugControl.ToUpper()))
            {
                Range = "0 - 25";
                max = 25;
            }
            else
            {
                Range = "0 - 100";
                max = 100;
            }

            // Clearing Command forces a fresh entry each time the selection changes.
            Command = string.Empty;
        }
        ///<summary>
        ///This method subscribes the given datapoints.
        ///</summary>
        public void SubscribeDatapoints()
        {
            Module.SubscribeDatapoints(records.Select(record => record.State.Datapoint).ToArray());
            DatapointsSubscribed.AddRange(records.Select(record => record.State.Datapoint));
        }

        ///<summary>
        ///Assign the datapoints for pins and state datapoints.
        ///</summary>
        public void PopulateDatapoints()
        {
            // Pins and states are paired by position, so the state category must list at least as
            // many datapoints as the pin category.
            var listDatapointsPins = Module.GetCategoryById(categoryIdForPins).GetDatapoints().ToList();
            var listDatapointsState = Module.GetCategoryById(categoryIdForState).GetDatapoints().ToList();

            listDatapointsPins.ForEach(datapoint => datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units));
            listDatapointsState.ForEach(datapoint => datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units));

            Enumerable.Range(0, listDatapointsPins.Count).ToList().ForEach((index) =>
                {
                    records.Add(new DigitalInputOutputRecordModel(new Common.Models.DatapointModel(listDatapointsPins[index]), new Common.Models.DatapointModel(listDatapointsState[index])));
                });
        }

        private bool VerifyValueRange()
        {
            // Only whole numbers from 0 to max are accepted; for example with max 25, "25" passes
            // while "26", "-1" and "12.5" show the error dialog.
            if (int.TryParse(Command, out int value) && value >= 0 && value <= max)
                return true;

            Messenger.Default.Send(new DialogMessage(Properties.Resources.EnterValidValue, null)
            {
                Button = MessageBoxButton.OK,
                Icon = MessageBoxImage.Hand
            });

            return false;
        }
        ///<summary>
        ///Sends the message response for actual test bench testing
        ///</summary>
        protected override void OnStart()
        {
            if (VerifyValueRange())
            {
                // Packet layout is "1§6§" followed by six slots, filled only at the selected
                // index; for example index 2 with Command 40 gives "1§6§§§40§§§§".
                string value = 1.ToString() + "§" + MaxRowCount.ToString() + "§";

                for (int index = 0; index < MaxRowCount; index++)
                {
                    value += SelectedItemIndex == index ? Command + "§" : "§";
                }

                // One test result is created on the first start and reused for every later start
                // on this screen.
                if (testResult == null)
                {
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
            // Only updates for the state of the selected row are shown; others are ignored.
            if (records[SelectedItemIndex].State.Datapoint.Id == e.Datapoint.Id)
            {
                ActualValue = e.Datapoint.ValueWithUnit;

                // Lines are logged only after a test has been started, so readings that arrive
                // before the first start are not recorded.
                if (testResult != null)
                {
                    testResultDescription += Enumerations[SelectedItemIndex].Value + ": " + ActualValue + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.Successful + Environment.NewLine;
                }
            }
        }


        ///<summary>
        ///This method updates the test result , unsubscribe the events.
        ///</summary>
        public override void Cleanup()
        {
            // Nothing is written to vehicle history when no test was started.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>()
                .AddTestResult(testResult);
            }

            // The handler is detached before base cleanup so no more readings reach this view
            // model.
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
