/*
 * Runs a torque limit test in which the user enters a torque value and, when the comm link section
 * is shown, picks one of several enable/disable options. The host sets the allowed range through a
 * MinMax command and can narrow or hide the options list through two invisibility commands. Those
 * commands share halfControlInvisibleCommandReceived to tell whether one or both have arrived.
 * ParseMessage decodes the host fields and gives most commands to ProcessWorkItem. TorqueValue and
 * SelectedEnumeration gate Start through torqueValueReady, and OnStart turns the selected Id into
 * a pin number and a status. Completion progress text builds the result description, which OnQuit
 * saves to vehicle history.
 */
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Plugin.Cydanor.ViewModel
{
    public class TorqueLimitViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Both are null until a MinMax command arrives, so until then ValueInBound accepts any
        /// integer.
        /// </summary>
        private string minimum;
        private string maximum;

        private EnumItem selectedEnumeration;

        private bool commLinkSectionVisible;

        private bool enableSelection;

        private string torqueInformation;
        private string torqueValue;
        private bool torqueValueReady;

        private bool displayOnExit;
        private string messageExit;
        private int lifeTimeExit;

        /// <summary>
        /// The entries come in enabled/disabled pairs, and the order matters. OnStart maps Id n to
        /// pin n/2 with status 1 for even Ids, so index 0 gives pin 0 with status 1 and index 3
        /// gives pin 1 with status 0.
        /// </summary>
        private readonly string[] fullSelectionList = new string[]
        {
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1922Enabled,
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1922Disabled,
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1939Enabled,
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1939Disabled
        };

        private readonly string[] commLinkOnySelectionList = new string[]
        {
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1922,
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.J1939
        };

        private readonly string[] broadcastOnlySelectionList = new string[]
        {
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.BroadcastEnabled,
            Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.BroadcastDisabled
        };

        /// <summary>
        /// False when neither invisibility command is active, and true once one of them has arrived
        /// with a nonzero argument. A second nonzero command while this is true hides the whole
        /// comm link section.
        /// </summary>
        private bool halfControlInvisibleCommandReceived;

        private string testResultDescription;
        private bool testInProgress;
        private VehicleHistoryTestResult testResult;

        public TorqueLimitViewModel()
        {
            this.testInProgress = false;
            // Builds the initial list. Captions and the enabled state are only set when a
            // StartTest message arrives.
            this.PopulateSelections(this.fullSelectionList);
        }

        public bool EnableSelection
        {
            get
            {
                return this.enableSelection;
            }

            set
            {
                Set(ref this.enableSelection, value);
            }
        }

        public bool CommLinkSectionVisible
        {
            get
            {
                return this.commLinkSectionVisible;
            }

            set
            {
                Set(ref this.commLinkSectionVisible, value);
            }
        }

        /// <summary>
        ///  Gets or sets the static caption of the TorqueInformation.
        /// </summary>
        public string TorqueInformation
        {
            get
            {
                return this.torqueInformation;
            }

            set
            {
                Set(ref this.torqueInformation, value);
            }
        }

        /// <summary>
        /// Gets or sets the enumeration list.
        /// </summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }

        /// <summary>
        /// Gets or sets the selected enumeration
        /// </summary>
        public EnumItem SelectedEnumeration
        {
            get
            {
                return this.selectedEnumeration;
            }

            set
            {
                // Start is disabled on every assignment. It is enabled again only when the
                // selection changes to a non-null item while the torque value is valid.
                TestAcceptingInput = true;
                StartTestEnabled = false;
                if (Set(ref this.selectedEnumeration, value) && value != null && this.torqueValueReady)
                {
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.StartTestDefaultStatus;
                    StartTestEnabled = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Torque value to be sent to the plugin.
        /// </summary>
        public string TorqueValue
        {
            get
            {
                return this.torqueValue;
            }

            set
            {
                // An empty value is stored, a warning is shown and the setter returns, so the
                // field becomes empty and torqueValueReady becomes false.
                if (value.Length == 0 && Set(ref this.torqueValue, value))
                {
                    this.DisplayWarning();
                    return;
                }

                int torquevalueInt;
                // Text that is not an integer is rejected without being stored, so the getter
                // keeps returning the previous value.
                if (!int.TryParse(value, out torquevalueInt))
                {
                    this.DisplayWarning();
                    return;
                }

                // A value out of range still goes on to be stored below, but DisplayWarning has
                // cleared torqueValueReady, so it cannot enable Start.
                if (!this.ValueInBound(torquevalueInt))
                {
                    this.DisplayWarning();
                }
                else
                {
                    this.torqueValueReady = true;
                }

                // Remove zero prefix
                if (value.Length > 1 && value.Substring(0, 1).Equals("0"))
                {
                    value = value.Substring(1, value.Length - 1);
                }

                if (Set(ref this.torqueValue, value) && this.torqueValueReady)
                {
                    // Torque value must be entered & enumeration must be selected.
                    if (this.CommLinkSectionVisible && this.SelectedEnumeration == null)
                    {
                        ProgressText = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.StartTestDetailedStatus;
                        StartTestEnabled = false;
                    }
                    else
                    {
                        ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.StartTestDefaultStatus;
                        TestAcceptingInput = true;
                        StartTestEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Method that displays a warning about what values are valid to activate the torque limit
        /// </summary>
        private void DisplayWarning()
        {
            // Until MinMax has set the bounds, they are null and are formatted as empty text in
            // the warning.
            ProgressText = string.Format(Properties.Resources.EnsureTorqueValue, minimum, maximum);
            this.torqueValueReady = false;
            StartTestEnabled = false;
        }

        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int offset = 0;
            while (offset < fields.Length)
            {
                int cmd;
                if (int.TryParse(fields[offset++], out cmd))
                {
                    switch (cmd)
                    {
                        // After offset += 2 the offset has moved past the index and the datapoint,
                        // so the datapoint is read at offset - 1. A message that ends there still
                        // sets Datapoint but skips the default screen setup.
                        case (int)TestCommand.StartTest:
                            // Named Datapoint Index
                            offset += 2;
                            UInt32 datapoint = UInt32.Parse(fields[offset - 1]);
                            this.Datapoint = Module.CreateDatapoint(datapoint);
                            this.Datapoint.UpdateDescriptions();

                            // With a row count, the block is laid out as command, index,
                            // datapoint, count, three fields per row, then one flag.
                            if (offset >= fields.Length)
                            {
                                continue;
                            }

                            // Field 1 is the enum rows count.
                            int rowCount = Convert.ToInt32(
                                fields[offset++],
                                CultureInfo.InvariantCulture);

                            // Each enum element has three fields.
                            offset += 3 * rowCount;

                            // Field <ADD> is visible and property grid indicator.  Bypassing this.
                            offset++;

                            // Default screen appearance
                            ProgressText = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.StartTestDetailedStatus;
                            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
                            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Quit;
                            CommLinkSectionVisible = true;
                            EnableSelection = true;
                            TestAcceptingInput = true;
                            StartTestEnabled = false;

                            // Populate comm link options
                            this.PopulateAssociatedParameters(0);
                            continue;

                        case (int)TestCommand.ExitMessage:
                            // Runs only when the display flag, the message and the lifetime all
                            // exist. Otherwise the command field alone is consumed and parsing
                            // continues.
                            if (offset + 2 >= fields.Length)
                            {
                                continue;
                            }

                            this.displayOnExit = int.Parse(fields[offset++]) != 0;
                            this.messageExit = fields[offset++];
                            this.lifeTimeExit = int.Parse(fields[offset++]);
                            // Skips three trailing fields, so a complete ExitMessage uses seven
                            // fields including the command.
                            offset += 3;
                            continue;
                    }

                    // Other commands are handled only when at least one field follows. The copy
                    // starts at the command's first argument, and the count returned says how far
                    // to advance.
                    if (offset < fields.Length)
                    {
                        string[] data = new string[fields.Length - offset];
                        Array.Copy(fields, offset, data, 0, fields.Length - offset);
                        int consumed = this.ProcessWorkItem(cmd, data);
                        offset += consumed;
                    }
                }
            }
        }

        public int ProcessWorkItem(int commandID, string[] data)
        {
            int consumed = 1;
            // ParseMessage never passes an empty array, but this method is public. The guard
            // avoids indexing data[0] when no argument is present.
            if (consumed > data.Length)
            {
                return consumed;
            }

            switch ((TestCommand)commandID)
            {
                case TestCommand.StartVisible:
                    this.StartTestEnabled = int.Parse(data[0]) != 0;
                    if (this.StartTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }

                    break;
                case TestCommand.QuitVisible:
                    this.QuitTestEnabled = int.Parse(data[0]) != 0;
                    if (this.QuitTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }

                    break;
                case TestCommand.StartText:
                    this.StartText = data[0];
                    break;

                case TestCommand.QuitText:
                    this.QuitText = data[0];
                    break;

                case TestCommand.ProgressText:
                case TestCommand.ProgressTextAlternative:
                    ProgressText = data[0];

                    // Each matching text appends a line while a run is in progress, for example
                    // "Item - <LimitColon>50<PercentSign> : Test complete".
                    if (testInProgress && SelectedEnumeration != null && data[0].ToLower().Contains(Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.CompleteToLower))
                    {
                        testResultDescription += SelectedEnumeration.Value + " - "
                            + Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.LimitColon + TorqueValue + Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.PercentSign
                            + " : " + data[0] + System.Environment.NewLine;
                    }
                    break;

                case TestCommand.MinMax:
                    // Uses two arguments, a minimum and a maximum, and reports 2 so ParseMessage
                    // advances past both. With only one argument, it reports 1 and the bounds stay
                    // unchanged.
                    if (data.Length >= 2)
                    {
                        this.minimum = data[0];
                        this.maximum = data[1];

                        this.TorqueInformation = String.Format(Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.EnterTorqueValue, minimum, maximum);
                        consumed = 2;
                    }

                    break;

                case (TestCommand)TestCommandCydanor.BroadcastStateInvisible:
                    // A nonzero argument narrows the list to the two comm link choices. If the
                    // other invisibility command already arrived, the section is hidden as well.
                    // Zero restores the full list, shows the section and resets the flag.
                    if (int.Parse(data[0]) != 0)
                    {
                        PopulateSelections(commLinkOnySelectionList);
                        if (halfControlInvisibleCommandReceived)
                        {
                            CommLinkSectionVisible = false;
                        }

                        halfControlInvisibleCommandReceived = true;
                    }
                    else
                    {
                        PopulateSelections(fullSelectionList);
                        CommLinkSectionVisible = true;
                        halfControlInvisibleCommandReceived = false;
                    }
                    break;

                case (TestCommand)TestCommandCydanor.CommLinkInvisible:
                    if (int.Parse(data[0]) != 0)
                    {
                        // Mirrors the previous case with the two broadcast choices. For example,
                        // BroadcastStateInvisible 1 followed by CommLinkInvisible 1 leaves the
                        // broadcast list in place and hides the section.
                        PopulateSelections(broadcastOnlySelectionList);
                        if (halfControlInvisibleCommandReceived)
                        {
                            CommLinkSectionVisible = false;
                        }

                        halfControlInvisibleCommandReceived = true;
                    }
                    else
                    {
                        PopulateSelections(fullSelectionList);
                        CommLinkSectionVisible = true;
                        halfControlInvisibleCommandReceived = false;
                    }
                    break;

                case TestCommand.EnableSelection:
                    // Clearing TorqueValue goes through the empty-value path, which writes a
                    // warning. ProgressText is set afterwards so that it replaces that warning.
                    this.TorqueValue = String.Empty;
                    this.SelectedEnumeration = null;

                    ProgressText = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.StartTestDetailedStatus;
                    break;

                case TestCommand.TorqueInformationStatic:
                    this.TorqueInformation = data[0];
                    break;

                case (TestCommand)TestCommandCydanor.EditSelection:
                    // An argument of 0 enables the selection, and any other integer disables it.
                    this.EnableSelection = int.Parse(data[0]) == 0;
                    break;

                default:
                    break;
            }

            return consumed;
        }

        protected override void OnStart()
        {
            int output;
            // Nothing is sent unless the selected Id is an integer. A StartTest message must have
            // set Datapoint beforehand, because its LongDescription names the result.
            if (this.SelectedEnumeration != null
                && int.TryParse(SelectedEnumeration.Id, out output))
            {
                if (this.testResult == null)
                {
                    this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                }

                testInProgress = true;

                // Two consecutive Ids share one pin, and even Ids carry status 1. For example, Id
                // 5 gives pin 2 with status 0, and Id 4 gives pin 2 with status 1.
                int selectedPin = (int)Math.Floor(output / 2.0);
                int selectedPinStatus = 1 - (output % 2);
                string value = string.Format("{0:d}§{1}§{2}§{3}§", (int)TestCommand.SendStartTest, selectedPin, selectedPinStatus, this.TorqueValue);

                Module.SendMessageResponse((short)TestCommand.START, value);
            }
        }

        /// <summary>
        /// Because the method is async void, the caller does not wait for the delay. The busy
        /// message is shown for lifeTimeExit milliseconds before the result is stored and
        /// base.OnQuit runs.
        /// </summary>
        protected override async void OnQuit()
        {
            if (this.displayOnExit)
            {
                MessengerInstance.Send(new NotificationMessage<string>(messageExit, "Show Busy Message"));
                await Task.Delay(lifeTimeExit);
                MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
            }

            // A result exists only once Start has been pressed. It is saved with every completion
            // line gathered since then.
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<Dorvodor.VehicleHistory.Data.IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        /// <summary>
        /// Checks if incoming value falls within minimum and maximum
        /// </summary>
        /// <param name="value">the incoming value</param>
        /// <returns>true if incomnig value is greater or equal to minimum, and less than or equal to maximum</returns>
        private bool ValueInBound(double value)
        {
            // No minimum or maximum was provided
            if (string.IsNullOrEmpty(this.minimum) || string.IsNullOrEmpty(this.maximum))
            {
                // Covers the state before any MinMax command, when both bounds are null.
                return true;
            }

            // No minimum of maximum were provided
            if (string.Compare(this.minimum, "N/A", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(this.maximum, "N/A", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            try
            {
                // The bounds come from host text. If either cannot be parsed as an
                // invariant-culture number, every value is out of bounds.
                double minVal = double.Parse(this.minimum, NumberStyles.Float, CultureInfo.InvariantCulture);
                double maxVal = double.Parse(this.maximum, NumberStyles.Float, CultureInfo.InvariantCulture);

                return (value >= minVal && value <= maxVal);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Method that registers the texts of the combo box with the correct format.
        /// </summary>
        /// <param name="dataArray">List of the texts that will be displayed to the user</param>
        private void PopulateSelections(string[] dataArray)
        {
            // If exist, remove previous data
            if (Enumerations == null)
            {
                // The first call creates the collection. Later calls clear and refill the same
                // instance.
                Enumerations = new ObservableCollection<EnumItem>();
            }
            else
            {
                Enumerations.Clear();
            }

            // Add the new data
            dataArray.ToList().ForEach(x => Enumerations.Add(new EnumItem(Enumerations.Count.ToString(), x)));
            RaisePropertyChanged(() => Enumerations);
        }
    }
}
