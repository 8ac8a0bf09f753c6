/*
 * Runs a controller test where one of several listed settings is sent to the vehicle, either
 * picked from a list or pressed as one or two buttons, and shows the value the controller reports.
 * Text messages from the module enter through ParseMessage, which splits out each message id and
 * hands it to a handler. A Start message builds the list of settings and the main datapoint.
 * OnStart, OnSecondaryToggle and OnStop send commands back to the module. Every success, failure,
 * stop and send error adds a line to one running summary, which Cleanup saves to the vehicle
 * history.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using Dorvodor.Hds.Plugin.Base.ViewModel;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
    /// <summary>
    /// A start message must arrive before OnStart, OnStop or OnSecondaryToggle run, because those
    /// read Datapoint and the Enumerations list that the message fills.
    /// </summary>
    public class LmtEnumeratedTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// The item chosen in the list; with one or two items it stays on the first item or the
        /// default, not on a button.
        /// </summary>
        private EnumItem selectedEnum;
        /// <summary>
        /// Set only by a Datapoint message; while it is null, a success reply shows its raw value
        /// with no unit.
        /// </summary>
        private IXvdsDatapoint currentValueDatapoint;
        private string currentValue;
        private bool canSelect;
        /// <summary>
        /// Built once, on the first start message, from the datapoint's long description; without
        /// it nothing is saved.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Holds one line per outcome; it is saved at cleanup only when it is not null or empty.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Caption of the last button pressed, used in the summary when the list has one or two
        /// items.
        /// </summary>
        private string selectedToggle;

        /// <summary>
        /// Initializes a new instance of the LmtEnumeratedTestViewModel class.
        /// </summary>
        public LmtEnumeratedTestViewModel()
        {
            ProgressText = Resources.ClickItemAndStart;
            StartText = Resources.Start;
            Enumerations = new ObservableCollection<EnumItem>();
            CanSelect = true;

            // Only the designer takes this branch; every sample item has id "0", so the ids are
            // never sent.
            if (IsInDesignModeStatic)
            {
                // Design time data.
                Enumerations = new ObservableCollection<EnumItem>
                {
                    new EnumItem("0", "EGR (Exhaust Gas Recirculation) Valves"),
                    new EnumItem("0", "EGR (Exhaust Gas Recirculation) Throttle"),
                    new EnumItem("0", "Reset Pump Learning"),
                    new EnumItem("0", "Water In Fuel Counters"),
                    new EnumItem("0", "VGT (Variable Geometry Turbo) Valve"),
                    new EnumItem("0", "MAF (Mass Air Flow) Sensor"),
                    new EnumItem("0", "Fuel System - High Pressure Side"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions All Cylinders"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 1"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 2"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 3"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 4"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 5"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 6"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 7"),
                    new EnumItem("0", "Reset Min Fuel Mass Adaptions Cylinder 8"),
                    new EnumItem("0", "Reset DPF Regeneration Related Params"),
                    new EnumItem("0", "Init SCR Learning"),
                    new EnumItem("0", "Reset NOx Data"),
                    new EnumItem("0", "Reset DOC Data"),
                    new EnumItem("0", "CKP Wheel/Sensor Adapt Values"),
                    new EnumItem("0", "A/C Engage Request Parameter"),
                    new EnumItem("0", "Init SW/HW Reset History And Trap Data"),
                    new EnumItem("0", "Reset PM Sensor Learned Values"),
                    new EnumItem("0", "Reset NOx Sensor 2 Learned Values"),
                    new EnumItem("0", "Reset Rate-based Monitors Discrepancy Log Data"),
                };
            }
        }

        /// <summary>
        /// Indicates whether the secondary toggle button 
        /// should be visible
        /// </summary>
        public bool SecondToggleButtonVisible { get; private set; }

        /// <summary>
        /// Indicates if only the toggle button is present in the
        /// list of arguments for this test
        /// </summary>
        public bool OneOrTwoArgumentInList
        {
            get
            {
                // True for a single button, or for two items with no Toggle value. Two items where
                // one is Toggle give false, so OnStart uses the selected item rather than the
                // first one.
                return (this.Enumerations.Count == 1) || this.SecondToggleButtonVisible;
            }
        }

        /// <summary>
        /// Contains the text string for the secondary toggle
        /// button argument
        /// </summary>
        public string SecondaryToggleButtonText { get; private set; }

        public override ICommand StartTestCommand
        {
            get
            {
                // Each read builds a new command, and its CanExecute is checked again when WPF
                // asks commands to requery. The CanSelect setter and PopulateEnumerations trigger
                // that requery. Start needs a selection unless two buttons are shown.
                return new RelayCommand(OnStart, 
                    () => TestAcceptingInput
                          && this.StartTestEnabled
                          && (this.SecondToggleButtonVisible
                               || SelectedEnumeration != null));
            }
        }

        public ICommand SecondaryToggleCommand
        {
            get
            {
                // Uses the same enabling rule as Start, so both buttons turn on and off together.
                return new RelayCommand(this.OnSecondaryToggle,
                    () => TestAcceptingInput
                          && this.StartTestEnabled
                          && (this.SecondToggleButtonVisible
                               || SelectedEnumeration != null));
            }
        }

        public ObservableCollection<EnumItem> Enumerations { get; set; }

        public EnumItem SelectedEnumeration
        {
            get
            {
                return this.selectedEnum;
            }

            set
            {
                // Set returns true only when the value changes, so the prompt is replaced only on
                // a real change.
                if (Set(ref this.selectedEnum, value, false, "SelectedEnumeration"))
                {
                    ProgressText = Lmt.Properties.Resources.ClickItemAndPressStart;
                }
            }
        }

        public string DefaultEnumeration { get; set; }

        public string CurrentValue
        {
            get
            {
                return this.currentValue;
            }

            private set
            {
                Set(ref this.currentValue, value, false, "CurrentValue");
            }
        }

        public bool CanSelect
        {
            get { return this.canSelect; }
            set
            {
                if (Set(ref this.canSelect, value, false, nameof(CanSelect)))
                {
                    // CheckBeginInvokeOnUI runs the requery on the UI thread, so this property can
                    // be set from any thread and the command buttons still update.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        public override void ParseMessage(string[] fields)
        {
            // An empty array, or an empty first field, is ignored as a whole.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int fieldIndex = 0;

            while (fieldIndex < fields.Length)
            {
                int lmtMessageObjId;
                // The read moves the index on, so a field that is not a number is skipped and the
                // loop tries the next field as a message id.
                if (!int.TryParse(fields[fieldIndex++], out lmtMessageObjId))
                {
                    continue;
                }

                switch (lmtMessageObjId)
                {
                    case (int)Command.Start:
                        // The handler moves fieldIndex past every field it reads, so the loop goes
                        // on after the start block.
                        HandleStartTestMessage(fields, ref fieldIndex);
                        break;
                    case (int)Command.PassReturn:
                        // A toggle that is still on keeps the "in progress" text until it is
                        // stopped.
                        if (this.StopTestVisible)
                        {
                            ProgressText = Resources.TestInProgress;
                        }
                        else
                        {
                            ProgressText = Resources.TestCompleted;
                        }

                        // A success reply has a type field and then a value field after its id.
                        fieldIndex++; // the value type field we don't need to use
                        string value = fields[fieldIndex++];
                        if (this.currentValueDatapoint == null)
                        {
                            CurrentValue = value;
                        }
                        else
                        {
                            // Somehow we don't get unit for some datapoints, so fill them in
                            currentValueDatapoint.UpdateAttributes(DatapointAttributes.Description | DatapointAttributes.Units);
                            CurrentValue = currentValueDatapoint.ValueWithUnit;
                        }

                        // A still-active toggle keeps the list locked until OnStop.
                        TestAcceptingInput = true;
                        if (!StopTestVisible)
                        {
                            CanSelect = true;
                        }

                        testResultsDescription += Lmt.Properties.Resources.SuccessfulValueChange + " ";
                        // With more than two items the list choice is recorded; otherwise the
                        // caption of the button pressed. For example, with selectedToggle "On" the
                        // line is the success text, a space, then "On".
                        testResultsDescription += Enumerations.Count > 2 ? (SelectedEnumeration.Value ?? "") : (selectedToggle ?? "");
                        testResultsDescription += Environment.NewLine;
                        break;
                    case (int)Command.Negative:
                        // The pre-increment skips the field right after the id and reads the
                        // following one as the status code. That code is turned into a message by
                        // GetReturnCodeStatus.
                        int status = int.Parse(fields[++fieldIndex]);
                        fieldIndex++;
                        ProgressText = GetReturnCodeStatus(status);
                        StartTestVisible = true;
                        TestAcceptingInput = true;
                        CanSelect = true;

                        testResultsDescription += Lmt.Properties.Resources.FailureToSet + " ";
                        testResultsDescription += Enumerations.Count > 2 ? (SelectedEnumeration.Value ?? "") : (selectedToggle ?? "");
                        testResultsDescription += Environment.NewLine;
                        break;
                    case (int)Command.SendMessageError:
                        HandleSendMessageError(fields);
                        // Returns, so no field after a send error is parsed.
                        return;
                    case (int)Command.EngineFault:
                        ProgressText = fields[fieldIndex++];
                        // Replies with an empty execute command after showing the message, and
                        // stops parsing.
                        Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, string.Empty);
                        return;
                    case (int)Command.Datapoint:
                        uint datapointId = uint.Parse(fields[fieldIndex++]);
                        // Replaces any earlier value datapoint. Later DatapointReceived events
                        // with its id update CurrentValue.
                        this.currentValueDatapoint = Module.CreateDatapoint(datapointId);
                        this.currentValueDatapoint.UpdateDescriptions();
                        // Somehow we don't get unit for some datapoints, so fill them in
                        this.currentValueDatapoint.UpdateAttributes(DatapointAttributes.Description | DatapointAttributes.Units);
                        CurrentValue = currentValueDatapoint.ValueWithUnit;
                        this.currentValueDatapoint.Subscribe();

                        // The value datapoint is taken out of the parameter list so it is not
                        // shown twice.
                        DatapointModel matchingModel = ParameterList.Datapoints.FirstOrDefault(
                            model => model.Datapoint.Id == this.currentValueDatapoint.Id);
                        if (matchingModel != null)
                        {
                            ParameterList.Datapoints.Remove(matchingModel);
                        }
                        break;
                }
            }
        }

        public string GetReturnCodeStatus(int status)
        {
            // Maps a status code to a message string by the resource names. For example, 0x22
            // gives ConditionsNotCorrect, 65535 (ushort.MaxValue) gives TestNoResponseFromECU, and
            // any code not listed gives TestFailed.
            switch (status)
            {
                case 0x11:
                    return Resources.ServiceNotSupported;
                case 0x12:
                    return Resources.SubFunctionNotSupportedInvalidFormat;
                case 0x22:
                    return Resources.ConditionsNotCorrect;
                case 0x31:
                    return Resources.RequestOutOfRange;
                case 0x35:
                    return Resources.InvalidKey;
                case 0x36:
                    return Resources.ExceededNumberOfAttempts;
                case 0x37:
                    return Resources.RequiredTimeDelayNotExpired;
                case 0x78:
                    return Resources.ResponsePending;
                case 0x81:
                    return Resources.SchedulerFull;
                case 0x83:
                    return Resources.VoltageOutOfRange;
                case 0x85:
                    return Resources.ProgrammingFailure;
                case 0x89:
                    return Resources.DeviceTypeError;
                case 0x99:
                    return Resources.ReadyForDownload;
                case 0xe3:
                    return Resources.DeviceControlLimitsExceeded;
                case 0x23:
                    return Resources.RoutineNotComplete;
                case 0x33:
                    return Resources.SecurityAccessDenied;
                case 0x7e:
                    return Resources.SubFunctionNotSupportedInSession;
                case 0x13:
                    return Resources.IncorrectMessageLength;
                case 0x24:
                    return Resources.RequestSequenceError;
                case ushort.MaxValue:
                    return Resources.TestNoResponseFromECU;
                case 0xff:
                    return Resources.OptionNotSupported;
                default:
                    return Resources.TestFailed;
            }
        }

        public override void Cleanup()
        {
            // Stops the value updates before saving, then saves the summary only if something was
            // recorded.
            Module.DatapointReceived -= Module_DatapointReceived;
            if (!string.IsNullOrEmpty(this.testResultsDescription))
            {
                this.AddTestResultToVehicleHistory();
            }

            base.Cleanup();
        }

        protected override void OnStart()
        {
            TestAcceptingInput = false;
            CanSelect = false;
            ProgressText = Resources.TestInProgress;
            // Single-button and two-button layouts always send the first item; the list layout
            // sends the chosen item.
            var enumTest = this.OneOrTwoArgumentInList ? this.Enumerations[0] : this.SelectedEnumeration;
            
            // If user engages a toggle then they must disengage it unless a value is set for the device
            if (enumTest.Value == Lmt.Properties.Resources.Toggle)
            {
                StopTestVisible = true;
            }

            // "{0:d}" writes the enum as its number, so the message is that number, the datapoint
            // id and the item id, each followed by §. For example, datapoint 1234 with item id "1"
            // gives "<n>§1234§1§".
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, string.Format(
                "{0:d}§{1}§{2}§",
                    TestCommand.ExecuteTest, this.Datapoint.Id, enumTest.Id));
            // In list mode StartText is still the plain Start caption, but the summary then uses
            // the list choice instead.
            this.selectedToggle = this.StartText;
        }

        private void OnSecondaryToggle()
        {
            ProgressText = Resources.TestInProgress;
            // Only the datapoint with this exact name hides the preconditions before its command
            // is sent.
            if (this.Datapoint.Name == "ST_COMPRESSION_TEST_STARTER_CONTROL")
            {
                // Compression tests need hiding
                this.OnHidePreconditions();
            }
            // The second button always sends the second item's id.
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, string.Format(
                "{0:d}§{1}§{2}§",
                    TestCommand.ExecuteTest, this.Datapoint.Id, 
                     this.Enumerations[1].Id));
            this.selectedToggle = this.SecondaryToggleButtonText;
        }

        protected override void OnStop()
        {
            ProgressText = Resources.TestInProgress;
            // A toggle shows Start again once it is stopped; other tests leave the button state
            // unchanged.
            if (this.SelectedEnumeration.Value == Lmt.Properties.Resources.Toggle)
            {
                StartTestVisible = true;
            }

            // The stop command carries the selected item's id. For a single button that is the
            // first item, unless DefaultEnumeration selects another.
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand,
                                       string.Format(
                                           "{0:d}§{1}§{2}§",
                                           TestCommand.StopTest, this.Datapoint.Id, this.SelectedEnumeration.Id));

            testResultsDescription += Resources.TestStopped + Environment.NewLine;
        }

        protected override void PopulateAssociatedParameters(int associatedCatId)
        {
            base.PopulateAssociatedParameters(associatedCatId);

            // For one application name, given by a resource, the main datapoint is also subscribed
            // and listed with the other parameters.
            if (Module.ApplicationName == Resources.DodgeAppText)
            {
                // add main datapoint to parameter list for Dodge.
                DatapointsSubscribed.Add(Datapoint);
                ParameterList.Datapoints.Add(new DatapointModel(Datapoint));
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only updates for the current value datapoint are used; all other datapoints are
            // ignored.
            if (this.currentValueDatapoint != null && e.Datapoint.Id == this.currentValueDatapoint.Id)
            {
                CurrentValue = e.Datapoint.ValueWithUnit;
            }
        }

        private void PopulateEnumerations(string[] fields, ref int fieldIndex)
        {
            // Reads a count and then that many value and id pairs, value first. For example,
            // "2","On","1","Off","0" adds On with id 1 and Off with id 0.
            int count = int.Parse(fields[fieldIndex++]);
            Enumerations.Clear();
            for (int x = 0; x < count; x++)
            {
                string value = fields[fieldIndex++];
                string id = fields[fieldIndex++];
                Enumerations.Add(new EnumItem(id, value));
            }

            RaisePropertyChanged(() => Enumerations);
            RaisePropertyChanged(() => OneOrTwoArgumentInList);

            // DefaultEnumeration is matched against the item ids. If no id matches, FirstOrDefault
            // returns null and nothing is selected.
            if (DefaultEnumeration != null)
            {
                SelectedEnumeration = Enumerations.FirstOrDefault(en => en.Id == DefaultEnumeration);
            }
            else
            {
                SelectedEnumeration = Enumerations.FirstOrDefault();
            }
            RaisePropertyChanged(() => SelectedEnumeration);

            // The new list can change whether Start is allowed, so the commands are asked to
            // requery.
            DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
        }

        private void HandleStartTestMessage(string[] fields, ref int fieldIndex)
        {
            // The layout is one skipped field, the datapoint id, the associated parameter id, one
            // more skipped field, and then the item list.
            fieldIndex++;
            // The invariant culture keeps the id parse the same on every machine locale.
            var datapointId = Convert.ToUInt32(fields[fieldIndex++], CultureInfo.InvariantCulture);
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();
            var assocMsgId = int.Parse(fields[fieldIndex++]);
            fieldIndex++;
            PopulateAssociatedParameters(assocMsgId);

            PopulateEnumerations(fields, ref fieldIndex);

            // If we only have 1 enumeration, this is a toggle button.
            // Otherwise we have a combobox.
            if (this.Enumerations.Count == 1 || this.Enumerations.Count == 2)
            {
                // With one or two items the first item's value becomes the Start button caption.
                StartText = Enumerations[0].Value;
                RaisePropertyChanged(() => StartText);
                ProgressText = this.Enumerations.Count == 1 ?
                    string.Format(Lmt.Properties.Resources.EnumeratedTestOneArgument, this.StartText) :
                    string.Format(Lmt.Properties.Resources.EnumeratedTestTwoArgument, Enumerations[1].Value, 
                                  Enumerations[0].Value);

                if (this.Enumerations.Count == 2)
                {
                    // Two items become two buttons only when neither item is Toggle; a Toggle pair
                    // still uses the single Start button.
                    if (!Enumerations.Any(en => en.Value == Lmt.Properties.Resources.Toggle))
                    {
                        this.SecondToggleButtonVisible = true;
                        RaisePropertyChanged(() => this.SecondToggleButtonVisible);
                        this.SecondaryToggleButtonText = this.Enumerations[1].Value;
                        RaisePropertyChanged(() => this.SecondaryToggleButtonText);
                    }
                }

                this.RaisePropertyChanged(() => OneOrTwoArgumentInList);
            }

            // Value updates are taken from here on, until Cleanup removes the handler.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;

            // A later start message keeps the first record, so the whole session is saved as one
            // test result.
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void HandleSendMessageError(string[] subString)
        {
            TestAcceptingInput = true;
            CanSelect = true;

            // Always reads positions 2 and 3 of the array, wherever the error id appeared in it.
            int fieldIndex = 2;
            var command = subString[fieldIndex++];
            string errorMessageBase = subString[fieldIndex++];

            if (string.IsNullOrEmpty(errorMessageBase))
            {
                errorMessageBase = Resources.TestUnknownErrorMessage;
            }

            // For example, a command field "Cmd" and an empty error field give "Cmd : " followed
            // by the unknown error text.
            string errorMessage = string.Format(
                "{0} : {1}",
                command,
                errorMessageBase);

            ProgressText = errorMessage;
            this.testResultsDescription += ProgressText + Environment.NewLine;
        }

        private void AddTestResultToVehicleHistory()
        {
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultsDescription;
                // The storage comes from the service locator, so it must be registered before
                // cleanup runs.
                var storage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(this.testResult);
                // Clearing the summary keeps a later call from saving the same lines again.
                this.testResultsDescription = string.Empty;
            }
        }
    }
}
