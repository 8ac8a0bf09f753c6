/*
 * Drives an enumerated actuator test screen from delimited messages sent by the diagnostic engine.
 * ParseMessage walks the field array. A start message (201) records the test datapoint, fills the
 * linked parameter list and the list of selectable states, then subscribes to live datapoints.
 * Later messages update the progress text, the current value and the result status, or raise an
 * error dialog. OnStart, OnSecondaryToggle and OnStop send requests back through Module that embed
 * the test datapoint id and a state id, so a start message must have been parsed before any of
 * them runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugins.Lmt.Properties;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    /// <summary>
    /// Shows either a selectable state list with one Start button or, when the engine supplies
    /// exactly two states and neither has the Value "Toggle", two buttons each labelled with one
    /// state.
    /// </summary>
    public class EnumeratedTestViewModel : LmtPluginViewModel
    {
        /// <summary>
        /// Text for the current value box; it stays "Unknown" until a 206 or 300 message or a live
        /// datapoint update replaces it.
        /// </summary>
        private string currentValue = "Unknown";

        private EnumItem selectedEnum;

        /// <summary>
        /// Datapoint the test acts on, created from the id in the start message; every start or
        /// stop request embeds its Id, so it must be set before those commands run.
        /// </summary>
        private IXvdsDatapoint datapoint;

        /// <summary>
        /// Set only by a 300 message; while it is null, 206 messages show their raw value and live
        /// datapoint updates are ignored.
        /// </summary>
        private IXvdsDatapoint currentValueDatapoint;

        private int testID;

        public EnumeratedTestViewModel()
        {
            this.ProgressText = "Click an item and press Start to begin.";
            this.StartButtonText = "Start";
            this.Enumerations = new System.Collections.ObjectModel.ObservableCollection<EnumItem>();

            // At design time the empty list is replaced by sample rows so the designer has
            // something to render; at runtime the list is filled by PopulateEnumerations.
            if (IsInDesignModeStatic)
            {
                this.Enumerations = new ObservableCollection<EnumItem>
                {
                    new EnumItem("0","EGR (Exhaust Gas Recirculation) Valves"),
                    new EnumItem("0","EGR (Exhaust Gas Recirculation) Throttle"),
                    new EnumItem("0","Reset Pump Learning"),
                    new EnumItem("0","Water In Fuel Counters"),
                    new EnumItem("0","VGT (Variable Geometry Turbo) Valve"),
                    new EnumItem("0","MAF (Mass Air Flow) Sensor"),
                    new EnumItem("0","Fuel System - High Pressure Side"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions All Cylinders"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 1"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 2"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 3"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 4"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 5"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 6"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 7"),
                    new EnumItem("0","Reset Min Fuel Mass Adaptions Cylinder 8"),
                    new EnumItem("0","Reset DPF Regeneration Related Params"),
                    new EnumItem("0","Init SCR Learning"),
                    new EnumItem("0","Reset NOx Data"),
                    new EnumItem("0","Reset DOC Data"),
                    new EnumItem("0","CKP Wheel/Sensor Adapt Values"),
                    new EnumItem("0","A/C Engage Request Parameter"),
                    new EnumItem("0","Init SW/HW Reset History And Trap Data"),
                    new EnumItem("0","Reset PM Sensor Learned Values"),
                    new EnumItem("0","Reset NOx Sensor 2 Learned Values"),
                    new EnumItem("0","Reset Rate-based Monitors Discrepancy Log Data"),
                };
            }
        }

        /// <summary>
        /// True only in two-button mode, which HandleStartTestMessage switches on; it also lets the
        /// commands run without a selection.
        /// </summary>
        public bool SecondToggleButtonVisible { get; private set; }

        public string SecondaryToggleButtonText { get; private set; }

        public string StartButtonText { get; private set; }

        public bool CurrentValueVisible => true;

        /// <summary>
        /// Gets the Start command used to start a test.
        /// </summary>
        public override ICommand StartTestCommand
        {
            get
            {
                // Built anew on each read. It can execute only while the engine accepts input, the
                // start button is enabled, and either two-button mode is on or a state is
                // selected, so in list mode nothing starts until an item is picked.
                return new RelayCommand(OnStart, () => TestAcceptingInput && StartButtonEnabled && (SecondToggleButtonVisible || SelectedEnumeration != null));
            }
        }

        public ICommand SecondaryToggleCommand
        {
            get
            {
                // Uses the same condition as StartTestCommand, so both buttons enable and disable
                // together.
                return new RelayCommand(OnSecondaryToggle, () => TestAcceptingInput && StartButtonEnabled && (SecondToggleButtonVisible || SelectedEnumeration != null));
            }
        }

        /// <summary>
        /// Filled by PopulateEnumerations, which appends to whatever the collection already holds.
        /// </summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }

        public EnumItem SelectedEnumeration
        {
            get
            {
                return this.selectedEnum;
            }
            set
            {
                // The prompt is reset only when the selection actually changes; picking the same
                // item again keeps the current progress text.
                if (this.Set(() => this.SelectedEnumeration, ref this.selectedEnum, value))
                {
                    this.ProgressText = "Click an item and press Start to begin.";
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the default enumeration.
        /// </summary>
        public string DefaultEnumeration { get; set; }

        public string CurrentValue
        {
            get { return this.currentValue; }
            private set
            {
                this.Set(() => this.CurrentValue, ref this.currentValue, value);
            }
        }

        /// <summary>
        /// Treats fields as a run of messages, each led by a numeric code. A field that does not
        /// parse as an integer is skipped one at a time. Codes 203 and 208 return at once, so
        /// nothing after them is read.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            // An empty array or an empty first field makes the whole array be ignored, even if
            // later fields hold messages.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int index = 0;
            while (index < fields.Length)
            {
                int totMessage;
                if (int.TryParse(fields[index++], out totMessage))
                {
                    switch (totMessage)
                    {
                        case 201:
                            this.HandleStartTestMessage(fields, ref index);
                            break;

                        // TOT_UPDATE_ITEM_NORMAL
                        case 206:
                            // A visible stop button means a toggle-type state is running, so the
                            // update reads as progress rather than completion.
                            if (this.StopButtonVisible)
                            {
                                this.ProgressText = Resources.TestInProgress;
                            }
                            else
                            {
                                this.ProgressText = Resources.TestCompleted;
                            }

                            ++index; // always zero.
                            string value = fields[index++]; // string representation of the datapoint value.
                            // Without a 300 display datapoint the raw string from the message is
                            // shown. With one, that datapoint is refreshed and its formatted value
                            // with unit is shown, so the raw field is read but not used.
                            if (this.currentValueDatapoint == null)
                            {
                                this.CurrentValue = value;
                            }
                            else
                            {
                                this.currentValueDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Unit);
                                this.CurrentValue = this.currentValueDatapoint.ValueWithUnit;
                            }

                            this.TestAcceptingInput = true;

                            break;

                        // TOT_RESPONSE - this is the status of the ending of the test.
                        case 217:
                            {
                                // The pre-increment skips the source field and reads the status
                                // from the next one. For example, fields 217,0,49 give status 49
                                // (0x31), which GetReturnCodeStatus turns into Resources.Roor. The
                                // start button then returns so another run can begin.
                                int status = int.Parse(fields[++index]);
                                index++;
                                this.ProgressText = this.GetReturnCodeStatus(status);
                                this.StartButtonVisible = true;
                                this.TestAcceptingInput = true;
                            }

                            break;
                        // The error handler reads its fields from fixed positions in the whole
                        // array, so parsing stops here instead of advancing the index.
                        case 203:
                            this.HandleSendMessageError(fields);
                            return;

                        // TOT_SHOW_MSG
                        case 208:
                            // Shows the message text, then acknowledges it to the engine with code
                            // 0 and an empty payload.
                            this.ProgressText = fields[index++];
                            this.Module.SendMessageResponse(0, string.Empty);
                            return;

                        // TOT_SPECIAL_TEST_DISPLAY
                        case 300:
                            {
                                // Unlike 206 and 217, no source field comes before the datapoint
                                // id here.
                                uint datapointId = uint.Parse(fields[index++]);
                                this.currentValueDatapoint = this.Module.CreateDatapoint(datapointId);
                                this.currentValueDatapoint.UpdateDescriptions();
                                this.currentValueDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Unit);
                                this.CurrentValue = this.currentValueDatapoint.ValueWithUnit;
                                // Subscribing lets Module_DatapointReceived keep CurrentValue live
                                // after this first read.
                                this.currentValueDatapoint.Subscribe();

                                // Remove the datapoint from the parameter list, since it is displayed in the Current Value GroupBox
                                if (this.ParameterList.Datapoints != null)
                                {
                                    // Matching is by datapoint Id and only the first match is
                                    // removed; the list is unchanged when the datapoint is absent
                                    // or the list is null.
                                    DatapointModel dpToRemove = this.ParameterList.Datapoints.FirstOrDefault(model => model.Datapoint.Id == this.currentValueDatapoint.Id);
                                    if (dpToRemove != null)
                                    {
                                        this.ParameterList.Datapoints.Remove(dpToRemove);
                                    }
                                }
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the status code of a 217 response to a localized message. Any code not listed falls
        /// to the generic TestFailed text, so 0x31 gives Resources.Roor while 0x32 gives
        /// TestFailed.
        /// </summary>
        public string GetReturnCodeStatus(int status)
        {
            switch (status)
            {
                case 0x11:
                    return Resources.Sns;
                case 0x12:
                    return Resources.Sfns_if;
                case 0x22:
                    // Conditions not correct or service not requested
                    return Resources.Cncrse;
                case 0x31:
                    // Request out of range
                    return Resources.Roor;
                case 0x35:
                    return Resources.IK;
                case 0x36:
                    // exceeded number of attempts
                    return Resources.Enoa;
                case 0x37:
                    // required time delay not expired
                    return Resources.Rtdne;
                case 0x78:
                    // response recieved correct, continuing with... 
                    return Resources.Rcr_rp;
                case 0x81:
                    return Resources.Schdfull;
                case 0x83:
                    return Resources.Voltrng;
                case 0x85:
                    // failure to program parameters..
                    return Resources.Progfail;
                case 0x89:
                    // device control cannot execute as device type does not correspond...
                    return Resources.Dev_type_err;
                case 0x99:
                    // ready for new data, send more data....
                    return Resources.Rfd_ds;
                case 0xE3:
                    // device control was executed
                    return Resources.Dcle;

                case 0x23:
                    // Request not accepted
                    return Resources.Rnc;
                case 0x33:
                    // Security Access Denied
                    return Resources.Sad;
                case 0x7E:
                    return Resources.Sfns_as;
                case 0x13:
                    // Invalid message length or format
                    return Resources.Iml_if;
                case 0x24:
                    // Request sequence error
                    return Resources.Rse;
                case 0xffff:
                    // SAT_RC_ECU_NO_RESPONSE
                    return Resources.TestNoResponseFromECU;
                default:
                    return Resources.TestFailed;
            }
        }

        /// <summary>
        /// Unhooks the live-value handler added by HandleStartTestMessage before the base cleanup
        /// runs.
        /// </summary>
        public override void Cleanup()
        {
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            base.Cleanup();
        }

        protected override void OnStart()
        {
            this.ProgressText = Resources.TestInProgress;
            // In two-button mode the first state is always sent, whatever is selected. Otherwise
            // the selection is used, and the command's CanExecute requires it to be non-null.
            var enumItem = this.SecondToggleButtonVisible ? this.Enumerations[0] : this.SelectedEnumeration;
            // A "Toggle" state is shown with a stop button so the user can end it; other states
            // leave the buttons as they are.
            if (enumItem.Value == "Toggle")
            {
                this.StopButtonVisible = true;
            }

            // Sends the command as a decimal integer, then the datapoint id, then the state id,
            // each ended by §. For example, datapoint 1234 with state id "1" gives N§1234§1§,
            // where N is the numeric value of EnumerateTestStart.
            this.Module.SendMessageResponse(0, string.Format(CultureInfo.InvariantCulture, "{0:d}§{1}§{2}§", TestCommand.EnumerateTestStart, this.datapoint.Id, enumItem.Id));
        }

        /// <summary>
        /// Handles the second button in two-button mode: it sends the same start command as
        /// OnStart, but for the second state.
        /// </summary>
        private void OnSecondaryToggle()
        {
            this.ProgressText = Resources.TestInProgress;
            this.Module.SendMessageResponse(0, string.Format(CultureInfo.InvariantCulture, "{0:d}§{1}§{2}§", TestCommand.EnumerateTestStart, this.datapoint.Id, this.Enumerations[1].Id));
        }

        /// <summary>
        /// Requires both SelectedEnumeration and the test datapoint to be set. In two-button mode
        /// it sends the selection rather than the first entry that OnStart sent.
        /// </summary>
        protected override void OnStop()
        {
            this.ProgressText = Resources.TestInProgress;
            // Stopping a toggle state brings the start button back.
            if (this.SelectedEnumeration.Value == "Toggle")
            {
                this.StartButtonVisible = true;
            }

            this.Module.SendMessageResponse(0, string.Format(CultureInfo.InvariantCulture, "{0:d}§{1}§{2}§", TestCommand.EnumerateTestStop, this.datapoint.Id, this.SelectedEnumeration.Id));
        }

        /// <summary>
        /// Builds the linked parameter list from a category; a missing category leaves both the
        /// list and the subscription set untouched.
        /// </summary>
        protected override void PopulateAssociatedParameters(int associatedCatId)
        {
            var associatedCategory = this.Module.GetCategoryById(associatedCatId);
            if (associatedCategory == null)
            {
                return;
            }

            var datapoints = associatedCategory.GetDatapoints(DatapointAttributes.Value | DatapointAttributes.Unit | DatapointAttributes.Indicators, true, true);
            // For one application name taken from resources, the test datapoint itself is also
            // listed as a linked parameter.
            if (Module.ApplicationName == Resources.DodgeAppText)
            {
                datapoints.Add(this.datapoint);
            }

            foreach (var dp in datapoints)
            {
                dp.UpdateDescriptions();
                dp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Unit);
            }

            // Adds to DatapointsSubscribed rather than subscribing directly.
            // HandleStartTestMessage subscribes the whole set afterwards, which is why it calls
            // this method first.
            this.DatapointsSubscribed.AddRange(datapoints);
            // Replaces the whole parameter list, so a 300 message must arrive after the start
            // message for its removal of the display datapoint to stick.
            this.ParameterList.Datapoints = new ObservableCollection<DatapointModel>(datapoints.Select(dp => new DatapointModel(dp)));
        }

        /// <summary>
        /// Only updates for the 300 display datapoint change CurrentValue; all other ids are
        /// ignored.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (this.currentValueDatapoint != null && e.Datapoint.Id == this.currentValueDatapoint.Id)
            {
                this.CurrentValue = e.Datapoint.ValueWithUnit;
            }
        }

        /// <summary>
        /// Reads a count followed by that many description and state-variable pairs, moving the
        /// shared index past them. For example, 2,On,1,Off,0 adds two items and leaves the index
        /// after the final 0.
        /// </summary>
        private void PopulateEnumerations(string[] fields, ref int fieldIndex)
        {
            int numStates = int.Parse(fields[fieldIndex++]); 
            this.Enumerations.Clear();
            for (int enumCount = 0; enumCount < numStates; enumCount++)
            {
                string stateDescription = fields[fieldIndex++];
                string theDatapointStateVariable = fields[fieldIndex++];
                this.Enumerations.Add(new EnumItem(theDatapointStateVariable, stateDescription));
            }

            this.RaisePropertyChanged(() => Enumerations);
            // A default that matches no Id leaves the selection null, so the start command stays
            // disabled in list mode. With no default, the first item is picked, or null when the
            // list is empty.
            if (this.DefaultEnumeration != null)
            {
                this.SelectedEnumeration = this.Enumerations.FirstOrDefault(en => en.Id == this.DefaultEnumeration);
            }
            else
            {
                this.SelectedEnumeration = this.Enumerations.FirstOrDefault();
            }

            this.RaisePropertyChanged(() => this.SelectedEnumeration);

            // The RelayCommand used here comes from the WPF command namespace and relies on
            // CommandManager. Requerying on the UI thread makes the buttons re-evaluate CanExecute
            // now that states and a selection exist.
            DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
        }

        /// <summary>
        /// Consumes the start message in order: source, test datapoint id, associated category id,
        /// test id, then the state list.
        /// </summary>
        private void HandleStartTestMessage(string[] fields, ref int fieldIndex)
        {
            ++fieldIndex; // The source of message is always 0.
            uint theEnumDatapointId = Convert.ToUInt32(fields[fieldIndex++], CultureInfo.InvariantCulture);
            this.datapoint = this.Module.CreateDatapoint(theEnumDatapointId);
            int associatedCategory = int.Parse(fields[fieldIndex++]);
            this.testID = int.Parse(fields[fieldIndex++]);
            this.PopulateAssociatedParameters(associatedCategory);
            this.PopulateEnumerations(fields, ref fieldIndex);
            // Exactly two states, neither with the Value "Toggle", switch on two-button mode, and
            // each button is labelled by one state's Value. Any other count keeps the list with
            // the default Start label.
            if (this.Enumerations.Count == 2)
            {
                if (!this.Enumerations.Any(en => en.Value == "Toggle"))
                {
                    this.SecondToggleButtonVisible = true;
                    this.RaisePropertyChanged(() => SecondToggleButtonVisible);
                    this.StartButtonText = this.Enumerations[0].Value;
                    this.RaisePropertyChanged(() => StartButtonText);
                    this.SecondaryToggleButtonText = this.Enumerations[1].Value;
                    this.RaisePropertyChanged(() => SecondaryToggleButtonText);
                }
            }

            // Subscribes the set gathered by PopulateAssociatedParameters and hooks live updates;
            // Cleanup removes this handler.
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.Module.DatapointReceived += this.Module_DatapointReceived;
            this.Module.SubscribeDatapoints(this.DatapointsSubscribed);
        }

        /// <summary>
        /// Re-enables input first. It then reads the caption, text, button and icon from fixed
        /// positions 2 to 5 of the whole array and sends a DialogMessage through the default
        /// Messenger to whatever recipient displays it.
        /// </summary>
        private void HandleSendMessageError(string[] subString)
        {
            this.TestAcceptingInput = true;
            int currentSubstringIndex = 2; // 0 = message type (TOT_ERROR), 1 = source (for TOT_ERROR, it's always 0)
            string messageBoxCaption = subString[currentSubstringIndex++];
            string messageBoxText = subString[currentSubstringIndex++];
            if (string.IsNullOrEmpty(messageBoxText))
            {
                messageBoxText = Resources.TestUnknownErrorMessage;
            }

            // The button code is cast straight to MessageBoxButton, and the icon code below is
            // cast to MessageBoxImage the same way; field 5 must exist, even if it is empty.
            int messageBoxButton = int.Parse(subString[currentSubstringIndex++]);

            // Message icon is the 4th field in the XML; it may not be present, so we use the MessageBoxImage
            // default if it isn't.
            int messageBoxIcon = string.IsNullOrEmpty(subString[currentSubstringIndex]) ? 16 : int.Parse(subString[currentSubstringIndex]);
            var dialogMsg = new GalaSoft.MvvmLight.Messaging.DialogMessage(string.Format("{0} : {1}", messageBoxCaption, messageBoxText), null)
            {
                Button = (System.Windows.MessageBoxButton)messageBoxButton,
                Icon = (System.Windows.MessageBoxImage)messageBoxIcon,
            };
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(dialogMsg);
            // Restores the idle prompt so the user can pick a state and start again.
            this.ProgressText = "Click an item and press Start to begin.";
        }
    }
}
