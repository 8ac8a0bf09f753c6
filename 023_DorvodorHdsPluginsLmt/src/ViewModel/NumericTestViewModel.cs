/*
 * Drives a numeric output test from the control unit's messages, which arrive as split fields in
 * ParseMessage. The start message sets up the commanded datapoint, its range and units, and a list
 * of step values. Later messages track the monitored readback, whether the test can be stopped,
 * return codes and errors. OnStart checks the entered value against the range and sends it. The +
 * and - commands move through the step list and, while Stop is showing, send the new value at
 * once. The start-or-stop flag set by OnStart and OnStop decides what the end message shows, and
 * readback values come through a module event added on the start message and removed in Cleanup.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.CommandWpf;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

#endregion

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class NumericTestViewModel : LmtPluginViewModel
    {
        /// <summary>
        /// Datapoint for the commanded value, created from the start message; its limits, units and
        /// tick settings feed the entry check and the step list.
        /// </summary>
        private IXvdsDatapoint datapoint;
        /// <summary>
        /// Datapoint for the readback shown as CurrentValue, set by a monitor message; while it is
        /// null, the end message shows the entered value with units instead.
        /// </summary>
        private IXvdsDatapoint currentValueDatapoint;
        /// <summary>
        /// Set by a TestStoppable message and never cleared in this class; when set, an end message
        /// shows Stop after a start and Start after a stop, otherwise it only reports completion.
        /// </summary>
        private bool isTestStoppable;

        /// <summary>
        /// Records whether the last request was a start or a stop, so the end message can choose
        /// what to show; OnStart sets it before validating, so even a rejected entry leaves it at
        /// START.
        /// </summary>
        private TestCommand pendingCommand = TestCommand.START;
        /// <summary>
        /// Step values as text with one decimal place, rebuilt by SetupNumericTicks from the
        /// commanded datapoint's range.
        /// </summary>
        private readonly List<string> ticks = new List<string>();
        /// <summary>
        /// Index into ticks of the value last put in the entry; -1 means none yet, so the first
        /// increment picks index 0, the minimum.
        /// </summary>
        private int lastSelectedTick = -1;

        private string currentValue = "Unknown";
        private string enteredValue = string.Empty;

        public NumericTestViewModel()
        {
            ProgressText = "Enter a value and press Start to begin.";
        }

        #region Public Properties

        public string MinimumValue { get; set; }

        public string MaximumValue { get; set; }

        public string Units { get; set; }

        /// <summary>
        /// True when the datapoint supplied non-empty units; it is raised explicitly after Units is
        /// set, because these auto-properties don't notify on their own.
        /// </summary>
        public bool UnitsNotEmpty
        {
            get
            {
                return Units != null && Units.Length > 0;
            }
        }

        public string EnteredValue
        {
            get
            {
                return enteredValue;
            }
            set
            {
                // Set returns true only when the text actually changes, so the prompt is restored
                // after an edit but not when the same value is assigned again.
                if (Set(ref enteredValue, value))
                {
                    ProgressText = "Enter a value and press Start to begin.";
                }
            }
        }

        public string CurrentValue
        {
            get
            {
                return currentValue;
            }
            private set
            {
                Set(ref currentValue, value);
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// A new command is built on every read; it can run only while the base class reports that
        /// the test accepts input.
        /// </summary>
        public System.Windows.Input.ICommand IncrementTick
        {
            get { return new RelayCommand(OnIncrementTick,
                () => TestAcceptingInput); }
        }

        public System.Windows.Input.ICommand DecrementTick
        {
            get { return new RelayCommand(OnDecrementTick,
                () => TestAcceptingInput); }
        }

        #endregion
        #region Module Handling

        /// <summary>
        /// Only the readback datapoint updates CurrentValue here; other datapoints received from
        /// the module are ignored by this handler.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (currentValueDatapoint != null && e.Datapoint.Id == currentValueDatapoint.Id)
            {
                CurrentValue = e.Datapoint.ValueWithUnit;
            }
        }

        #endregion

        #region Overridden Methods
        /// <summary>
        /// Parses the Begin[Datapoint], PUTStatus[Datapoint] and ReturnCodeStatus[Datapoint] strings
        /// that are contained in the input string array.
        /// </summary>
        /// <param name="fields">
        /// The message to be parsed.
        /// </param>
        public override void ParseMessage(string[] fields)
        {
            short messageType = 0;

            int index = 0;
            // Each field that parses as a short is treated as a message type; fields that don't
            // parse are skipped, and unlisted types fall to default, so scanning continues with
            // the next field.
            while (index < fields.Length)
            {
                if (short.TryParse(fields[index++], out messageType))
                {
                    switch (messageType)
                    {
                        // Start of test.
                        case (short)MessageTypes.StartSpecialTestMessage:
                            // The start handler reads fixed positions from index 2 and returns 5,
                            // so scanning resumes after its fields wherever the type was found.
                            index = HandleStartSpecialTestMessage(fields);
                            break;

                        // End of test.
                        case (short)MessageTypes.EndSpecialTestMessage:

                            // The send has finished, so entry and the + and - commands are enabled
                            // again.
                            TestAcceptingInput = true;

                            // With no readback datapoint, CurrentValue shows the entered value
                            // with its units, e.g. entry 12.5 and units rpm give 12.5 rpm.
                            if (currentValueDatapoint == null &&
                                !string.IsNullOrEmpty(EnteredValue))
                            {
                                CurrentValue = EnteredValue + " " + Units;
                            }

                            if (isTestStoppable)
                            {
                                // After a start the test stays active and can be stepped or
                                // stopped; after a stop it is reported complete and Start is
                                // offered again.
                                if (pendingCommand == TestCommand.START)
                                {
                                    ProgressText = "Test is active. The commanded value can be changed using the + and - buttons. Pressing Stop will return the value to the uncommanded state.";
                                    StopButtonVisible = true;
                                }
                                else if (pendingCommand == TestCommand.STOP)
                                {
                                    ProgressText = Properties.Resources.TestCompleted;

                                    StartButtonVisible = true;
                                }
                            }

                            else
                            {
                                ProgressText = Properties.Resources.TestCompleted;
                            }
                            break;

                        // Datapoint value update.
                        case (short)MessageTypes.MonitorValueMessage:
                            // Reads the next field as the readback datapoint id, then creates and
                            // subscribes that datapoint and shows its present value right away.
                            uint datapointValueId = uint.Parse(fields[index++]);
                            currentValueDatapoint = this.Module.CreateDatapoint(datapointValueId);
                            currentValueDatapoint.UpdateDescriptions();
                            currentValueDatapoint.UpdateAttributes(
                                DatapointAttributes.Descriptions);
                            currentValueDatapoint.Subscribe();

                            CurrentValue = currentValueDatapoint.ValueWithUnit;

                            // remove this from the parameter list
                            if (ParameterList.Datapoints != null)
                            {
                                // Matching by id finds the readback in the parameter list;
                                // removing it means it is shown only as CurrentValue. Nothing
                                // happens if it isn't listed.
                                var display = ParameterList.Datapoints.FirstOrDefault(
                                    model => model.Datapoint.Id == currentValueDatapoint.Id);
                                if (display != null)
                                {
                                    ParameterList.Datapoints.Remove(display);
                                }
                            }

                            break;

                        case (short)MessageTypes.TestStoppable:
                            isTestStoppable = true;
                            break;

                        case (short)MessageTypes.TestStatusMessage:
                            // Skips the field after the type and reads the one after that as the
                            // return code, then shows its text and re-enables entry and Start.
                            ProgressText = GetReturnCodeStatus(int.Parse(fields[++index]));
                            index++;
                            TestAcceptingInput = true;
                            StartButtonVisible = true;
                            break;

                        case (short)MessageTypes.SendMessageError:
                            HandleSendMessageError(fields);
                            // When an error is received, the plugin will automatically get
                            // unloaded. For that reason, we stop parsing the message.
                            return;

                        default:
                            break;
                    }
                }
            }
        }

        protected override void OnStop()
        {
            // Recorded before the base stop runs, so the end message that follows reports
            // completion.
            pendingCommand = TestCommand.STOP;
            base.OnStop();
        }

        protected override void OnStart()
        {
            // Marks a start request; the value goes out only if it passes the entry check.
            pendingCommand = TestCommand.START;
            if (!ValidateEntry(EnteredValue, MinimumValue, MaximumValue))
            {
                // A rejected entry is cleared, and the setter then restores the prompt text.
                EnteredValue = string.Empty;
                return;
            }

            // Input stays disabled until an end, status or error message enables it again.
            TestAcceptingInput = false;

            // Sends the command as its integer enum value and the entered text, separated by §;
            // for an entry of 12.5 the message is the SEND_VALUE number followed by §12.5.
            this.Module.SendMessageResponse(0,
                string.Format("{0:d}§{1}",
                    TestCommand.SEND_VALUE,
                    EnteredValue));
        }

        /// <summary>
        /// Checks in order that the entry is not blank, that it parses as a double in the current
        /// culture, and that it lies within the limits; each failure posts a dialog message and
        /// returns false. With limits 0 and 100, 150 fails and 50 passes. If either limit text
        /// doesn't parse, the range check is skipped and any number passes.
        /// </summary>
        public static bool ValidateEntry(string entry, string minimum, string maximum)
        {
            if (string.IsNullOrWhiteSpace(entry))
            {
                var errorMessage = new DialogMessage("Please enter a value.", null);
                Messenger.Default.Send(errorMessage);
                return false;
            }

            double val = 0;
            if (!double.TryParse(entry, out val))
            {
                var errorMessage = new DialogMessage("Value entered is not a number.", null);
                Messenger.Default.Send(errorMessage);
                return false;
            }

            double ignore;
            double min, max;
            if (double.TryParse(minimum, out ignore) && double.TryParse(maximum, out ignore))
            {
                min = double.Parse(minimum);
                max = double.Parse(maximum);
                if (val < min || val > max)
                {
                    var errorMessage = new DialogMessage("Value entered is out of the acceptable range.", null);
                    Messenger.Default.Send(errorMessage);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the Start[Datapoint] message that is contained in the
        /// subString parameter.
        /// </summary>
        /// <param name="subString">
        /// Array of message fields that contain the Start[Datapoint] message.
        /// </param>
        /// <returns>
        /// The updated index, which is currently the next expected message
        /// field position after parsing is complete.
        /// </returns>
        private int HandleStartSpecialTestMessage(string[] subString)
        {
            // Fields 0 and 1 are not read here: the datapoint id is field 2, the commanded range
            // is field 3 and field 4 is skipped, so the returned index is 5.
            int index = 2;

            // Processing is as such:
            // Datapoint ID
            uint commandedValueId = uint.Parse(subString[index++]);
            datapoint = this.Module.CreateDatapoint(commandedValueId);

            // The commanded range
            int commandedRange = int.Parse(subString[index++]);
            PopulateAssociatedParameters(commandedRange);

            // Unused field
            index++;

            if (datapoint != null)
            {
                datapoint.UpdateAttributes(DatapointAttributes.Descriptions
                    | DatapointAttributes.Range
                    | DatapointAttributes.Controllability
                    | DatapointAttributes.UnitId);

                // MinimumValue, MaximumValue and Units don't raise change notifications
                // themselves, so each is raised here, together with UnitsNotEmpty, which derives
                // from Units.
                MinimumValue = datapoint.MinimumValue;
                MaximumValue = datapoint.MaximumValue;
                Units = datapoint.Units;
                RaisePropertyChanged(() => MinimumValue);
                RaisePropertyChanged(() => MaximumValue);
                RaisePropertyChanged(() => Units);
                RaisePropertyChanged(() => UnitsNotEmpty);
                // Builds the step list, which also puts the first step into the entry.
                SetupNumericTicks();
            }

            // Doing this after retrieving the datapoint for the commanded value
            // ensures that they will not receive the current test value, which
            // they should not be processing anyway.
            this.Module.DatapointReceived -= Module_DatapointReceived;
            this.Module.DatapointReceived += Module_DatapointReceived;
            this.Module.SubscribeDatapoints(DatapointsSubscribed);

            return index;
        }

        /// <summary>
        /// Builds the step list for the + and - buttons from the datapoint's limits. By default the
        /// range is split into 10 values, or into 11 when it runs from 0 to 100 so that the step is
        /// exactly 10. A Tick entry in the datapoint's reference string replaces the step.
        /// </summary>
        private void SetupNumericTicks()
        {
            try
            {
                // If either limit fails to parse, the empty catch ends the method before the old
                // list is cleared, so the previous steps stay and no step is selected.
                double min = double.Parse(datapoint.MinimumValue);
                double max = double.Parse(datapoint.MaximumValue);
                ticks.Clear();

                int itemCount = 10;
                if (min == 0 && max == 100)
                {
                    itemCount = 11;
                }

                // With 0 to 9 and 10 items the step is 1; with 0 to 100 and 11 items it is 10.
                double step = (max - min) / (itemCount - 1);
                bool hasStep = false;

                datapoint.UpdateAttributes(DatapointAttributes.VariableSpecificAttributes);

                if (datapoint != null)
                {
                    // Entries are separated by §, and each is written key=value; a Tick entry
                    // holds one or more step sizes separated by ;.
                    string[] references = datapoint.ReferenceUrl.Split('§');
                    foreach (string ls in references)
                    {
                        if (!string.IsNullOrEmpty(ls))
                        {
                            string[] parts = ls.Split('=');
                            if (parts.Length >= 2 && parts[0] == "Tick")
                            {
                                // This local array of step texts is separate from the ticks field.
                                string[] ticks = parts[1].Split(';');
                                // Guided2_0 units with two step sizes use the second one and all
                                // others use the first; Tick=0.5;2 gives 2 on Guided2_0 and 0.5
                                // otherwise.
                                if (Module.UnitType == UnitType.Guided2_0 && ticks.Length == 2)
                                {
                                    hasStep = double.TryParse(ticks[1], out step);
                                }
                                else if (ticks.Length >= 1)
                                {
                                    hasStep = double.TryParse(ticks[0], out step);
                                }
                            }
                        }
                    }
                }

                // add the ticks
                if (hasStep)
                {
                    // then just add ticks until reaching the max.
                    double value = min;
                    // Steps up from the minimum while the value is within the maximum: with min 0,
                    // max 1 and step 0.3 this gives 0.0, 0.3, 0.6 and 0.9, and the loop stops at
                    // 1.2.
                    while (value <= max)
                    {
                        ticks.Add(string.Format("{0:f1}", value));
                        value += step;
                    }

                    string maxText = string.Format("{0:f1}", max);
                    // Adds the maximum unless the last step already formats the same. In the
                    // example above 1.0 is added; with step 0.5 the last step is already 1.0, so
                    // nothing is added.
                    if (value > max && (ticks.Count == 0 || ticks[ticks.Count - 1] != maxText))
                    {
                        ticks.Add(maxText);
                    }
                }
                else
                {
                    // otherwise, add the default number of ticks.
                    for (int i = 0; i < itemCount; ++i)
                    {
                        // Clamps the value so that rounding in min += step cannot push the last
                        // entry past the maximum.
                        if (min > max)
                        {
                            min = max;
                        }

                        ticks.Add(string.Format("{0:f1}", min));
                        min += step;
                    }
                }

                // With lastSelectedTick at -1 this selects the first step, so the entry then holds
                // the minimum.
                OnIncrementTick();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves to the next step, staying on the last one at the top, and puts it in the entry;
        /// while the test is active with Stop showing, the new value is sent at once through
        /// OnStart.
        /// </summary>
        private void OnIncrementTick()
        {
            if (ticks.Count == 0)
            {
                return;
            }

            if (lastSelectedTick < (ticks.Count - 1))
            {
                ++lastSelectedTick;
            }

            EnteredValue = ticks[lastSelectedTick];

            if (StopButtonVisible)
            {
                OnStart();
            }
        }

        /// <summary>
        /// Moves to the previous step, staying at 0; the else also turns the initial -1 into 0, so
        /// a first decrement selects the minimum.
        /// </summary>
        private void OnDecrementTick()
        {
            if (ticks.Count == 0)
            {
                return;
            }

            if (lastSelectedTick > 0)
            {
                --lastSelectedTick;
            }
            else
            {
                lastSelectedTick = 0;
            }

            EnteredValue = ticks[lastSelectedTick];

            if (StopButtonVisible)
            {
                OnStart();
            }
        }

        #endregion

        #region ViewModelBase Methods
        /// <summary>
        /// Removes the handler added by the start message, so the module no longer calls into this
        /// view model.
        /// </summary>
        public override void Cleanup()
        {
            this.Module.DatapointReceived -= Module_DatapointReceived;

            base.Cleanup();
        }

        #endregion

        #region Error Handling

        /// <summary>
        /// Processes any SendMessageError received.
        /// </summary>
        /// <param name="subString">
        /// Substring containing a SendMessageError command result to be processed.
        /// </param>
        private void HandleSendMessageError(string[] subString)
        {
            // Field 2 is the message, field 3 the description, field 4 the dialog button value and
            // field 5 the icon value; an empty icon field means Error.
            int index = 2;
            string message = subString[index++];
            string description = subString[index++];

            if (string.IsNullOrEmpty(description))
            {
                description = Properties.Resources.TestUnknownErrorMessage;
            }

            MessageBoxButton button = (MessageBoxButton)int.Parse(subString[index++]);

            MessageBoxImage icon = string.IsNullOrEmpty(subString[index])
                ? MessageBoxImage.Error
                : (MessageBoxImage)int.Parse(subString[index]);

            // A message Timeout with an empty description shows Timeout : followed by the
            // unknown-error text.
            var errorEvent = new DialogMessage(string.Format("{0} : {1}", message, description), null)
            {
                Icon = icon,
                Button = button
            };

            Messenger.Default.Send(errorEvent);
            // Re-enables input; ParseMessage then stops reading the remaining fields.
            TestAcceptingInput = true;
        }

        /// <summary>
        /// Returns a more specific error message reflecting what happened at the return code level within
        /// the ECU and CPC.
        /// </summary>
        /// <param name="status">
        /// The return code received from the ECU.
        /// </param>
        /// <returns>
        /// An appropriate message depending upon the code received.
        /// </returns>
        private string GetReturnCodeStatus(int status)
        {
            // Codes not listed here fall to the general test-failed text.
            switch (status)
            {
                case 0x11:
                    return Properties.Resources.Sns; // Service not supported.

                case 0x12:
                    return Properties.Resources.Sfns_if; // Sub-function not supported - invalid format.

                case 0x22:
                    return Properties.Resources.Cncrse; // Conditions not correct or request sequence error.

                case 0x31:
                    return Properties.Resources.Roor; // Request out of range.

                case 0x35:
                    return Properties.Resources.IK; // Invalid key.

                case 0x36:
                    return Properties.Resources.Enoa; // Exceed number of attempts.

                case 0x37:
                    return Properties.Resources.Rtdne; // Required time to delay not expired.

                case 0x78:
                    return Properties.Resources.Rcr_rp; // Response pending.

                case 0x81:
                    return Properties.Resources.Schdfull;

                case 0x83:
                    return Properties.Resources.Voltrng;

                case 0x85:
                    return Properties.Resources.Progfail;

                case 0x89:
                    return Properties.Resources.Dev_type_err;

                case 0x99:
                    return Properties.Resources.Rfd_ds;

                case 0xE3:
                    return Properties.Resources.Dcle;

                case 0x23:
                    return Properties.Resources.Rnc;

                case 0x33:
                    return Properties.Resources.Sad; // Security access denied.

                case 0x7E:
                    return Properties.Resources.Sfns_as; // Sub-function not supported in active session.

                case 0x13:
                    return Properties.Resources.Iml_if; // Incorrect message length or invalid format.

                case 0x24:
                    return Properties.Resources.Rse;

                case 0xFFFF:
                    return Properties.Resources.TestNoResponseFromECU;

                default:
                    return Properties.Resources.TestFailed;
            }
        }
        #endregion
    }
}
