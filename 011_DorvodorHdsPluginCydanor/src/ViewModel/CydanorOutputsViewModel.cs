/*
 * Runs an output activation test in which the user picks one of seventeen outputs and enters a
 * duration from 0 to 1000. The Duration and SelectedEnumeration setters work together through
 * durationValueReady to decide when Start is enabled. ParseMessage walks the host's field array
 * command by command; StartTest and ExitMessage are handled inline and the rest are passed to
 * ProcessWorkItem. OnStart turns the selected item's Id into an index into two parallel tables and
 * sends the START payload. Progress text containing the completion word appends a line to
 * testResultDescription, and OnQuit stores that text in the vehicle history storage.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Cydanor.ViewModel
{
    public class CydanorOutputsViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Fixed bounds for Duration, kept as strings so that ValueInBound can parse them with the
        /// invariant culture and also shows them in the warning text.
        /// </summary>
        private readonly string minimum = "0";
        private readonly string maximum = "1000";

        private EnumItem selectedEnumeration;

        /// <summary>
        /// Holds the raw text the user typed. durationValueReady is true only after the last
        /// assignment passed every check in the Duration setter.
        /// </summary>
        private string duration;
        private bool durationValueReady;

        private bool enableSelection;

        /// <summary>
        /// Set from an ExitMessage command and read by OnQuit: a flag, the text and the delay in
        /// milliseconds for the busy message shown on exit.
        /// </summary>
        private bool displayOnExit;
        private string messageExit;
        private int lifeTimeExit;

        /// <summary>
        /// testInProgress is set by OnStart and cleared when completion text arrives, so each
        /// started run adds at most one line to testResultDescription. testResult is created once
        /// and reused for every run until OnQuit stores it.
        /// </summary>
        private string testResultDescription;
        private bool testInProgress;
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Intializes a new instance of the <see cref="CydanorOutputsViewModel"/> class.
        /// </summary>
        public CydanorOutputsViewModel()
        {
            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Quit;
            // Fills Enumerations with the Ids "0" to "16". OnStart later uses those Ids as indexes
            // into GenerateStartString's tables.
            PopulateComboBoxItems();
            EnableSelection = true;
            testInProgress = false;
            TestAcceptingInput = true;
        }

        public string Duration
        {
            get
            {
                return this.duration;
            }

            set
            {
                // All checks run before the value is stored. Any failure sets the warning, and
                // only a value that passes every check can enable Start.
                bool isWarningDisplayed = false;
                // An empty string is stored here, so the second Set further down returns false for
                // it and leaves the warning text in place.
                if (value.Length == 0 && Set(ref duration, value))
                {
                    isWarningDisplayed = true;
                }

                int durationInt;
                // If the parse fails, durationInt is 0. That is within bounds, so a failed parse
                // is flagged only by this check.
                if (!int.TryParse(value, out durationInt))
                {
                    isWarningDisplayed = true;
                }

                // Strips a single leading zero, so "05" becomes "5". "005" becomes "05", and "0"
                // stays as it is because its length is 1.
                if (value.Length > 1 && value.Substring(0, 1).Equals("0"))
                {
                    value = value.Substring(1, value.Length - 1);
                }

                if (!ValueInBound(durationInt))
                {
                    isWarningDisplayed = true;
                }

                // The warning also clears durationValueReady. The SelectedEnumeration setter
                // therefore will not enable Start until a valid duration is entered.
                if (isWarningDisplayed)
                {
                    ProgressText = string.Format(Properties.Resources.PleaseEnsureActivation,
                        minimum,
                        maximum);
                    durationValueReady = false;
                    TestAcceptingInput = true;
                    StartTestEnabled = false;
                }
                else
                {
                    durationValueReady = true;
                }

                // Text that failed the checks is still stored here, so the getter returns what was
                // typed. The selection-dependent status is only updated when the stored value
                // changed and passed.
                if (Set(ref duration, value) && !isWarningDisplayed)
                {
                    // Duration must be entered & enumeration must be selected.
                    if (SelectedEnumeration == null)
                    {
                        ProgressText = Properties.Resources.SelectOutputToActivate;
                        StartTestEnabled = false;
                    }
                    else
                    {
                        ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.PressStartToBegin;
                        StartTestEnabled = true;
                    }
                }
            }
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

        public ObservableCollection<EnumItem> Enumerations { get; set; }

        public EnumItem SelectedEnumeration
        {
            get
            {
                return this.selectedEnumeration;
            }

            set
            {
                // Every assignment first disables Start. Start is enabled again only when the
                // assignment actually changes the selection to a non-null item and the duration is
                // already valid.
                TestAcceptingInput = true;
                StartTestEnabled = false;
                if (Set(ref this.selectedEnumeration, value) && value != null && durationValueReady)
                {
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.PressStartToBegin;
                    StartTestEnabled = true;
                }
            }
        }

        public override void ParseMessage(string[] fields)
        {
            // An empty array or an empty first field means there is nothing to parse.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            // offset always points at the next field that has not been consumed. Each case
            // advances it by exactly the number of fields its command uses.
            int offset = 0;

            while (offset < fields.Length)
            {
                int cmd;

                // The increment inside the call consumes the command field even when it is not an
                // integer. Fields that cannot be parsed are therefore skipped one at a time.
                if (int.TryParse(fields[offset++], out cmd))
                {
                    switch (cmd)
                    {
                        case (int)TestCommand.StartTest:
                            // Field 0 is Named Datapoint Index, but the field may contain a datapoint as well (Optional).
                            // Bypass the index.
                            offset++;

                            // A StartTest block is laid out as command, index, datapoint, row
                            // count, three fields per row, then one flag. For example, a row count
                            // of 2 uses 1+1+1+1+6+1 = 11 fields.
                            UInt32 datapoint = UInt32.Parse(fields[offset++]);
                            Datapoint = Module.CreateDatapoint(datapoint);
                            Datapoint.UpdateDescriptions();

                            // Field 1 is the enum rows count.
                            int rowCount = Convert.ToInt32(
                                fields[offset++],
                                CultureInfo.InvariantCulture);

                            // Each enum element has three fields.
                            offset += 3 * rowCount;

                            // Field <ADD> is visible and property grid indicator.  Bypassing this.
                            offset++;
                            continue;

                        case (int)TestCommand.ExitMessage:
                            // An ExitMessage uses seven fields: the command, a display flag
                            // (nonzero means show), the message, the lifetime in milliseconds and
                            // three trailing fields that are skipped.
                            displayOnExit = int.Parse(fields[offset++]) != 0;
                            messageExit = fields[offset++];
                            lifeTimeExit = int.Parse(fields[offset++]);
                            offset += 3;
                            continue;
                    }

                    // Any other command is handled only if at least one field follows it.
                    // ProcessWorkItem gets a copy of the remaining fields, so index 0 is the
                    // command's first argument.
                    if (offset < fields.Length)
                    {
                        string[] data = new string[fields.Length - offset];
                        Array.Copy(fields, offset, data, 0, fields.Length - offset);
                        int consumed = ProcessWorkItem(cmd, data);
                        offset += consumed;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one command to the view model state and returns how many argument fields it
        /// used. Here that is always 1, so ParseMessage moves past the command and exactly one
        /// argument.
        /// </summary>
        private int ProcessWorkItem(int cmd, string[] data)
        {
            int consumed = 1;

            switch ((TestCommand)cmd)
            {
                case TestCommand.StartVisible:
                    StartTestEnabled = int.Parse(data[0]) != 0;
                    if (StartTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }

                    break;

                case TestCommand.QuitVisible:
                    QuitTestEnabled = int.Parse(data[0]) != 0;
                    if (QuitTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }

                    break;
                case TestCommand.StartText:
                    StartText = data[0];
                    break;

                case TestCommand.QuitText:
                    QuitText = data[0];
                    break;

                case TestCommand.ProgressText:
                case TestCommand.ProgressTextAlternative:
                    ProgressText = data[0];

                    // Records a result only for a run started by OnStart with a selection, and
                    // only when the lowercased text contains the CompleteToLower resource. For
                    // example, a selection "X", Duration "500" and text "Test complete" add "X
                    // (500 ms) : Test complete".
                    if (testInProgress
                        && SelectedEnumeration != null
                        && data[0].ToLower().Contains(Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.CompleteToLower))
                    {
                        testInProgress = false;
                        testResultDescription += SelectedEnumeration.Value + " (" + Duration + " ms) : " + data[0] + Environment.NewLine;
                    }
                    break;

                case (TestCommand)TestCommandCydanor.EditSelection:
                    // An argument of 0 enables the output selection, and any other integer
                    // disables it.
                    EnableSelection = int.Parse(data[0]) == 0;
                    break;

                case TestCommand.EnumRemove:
                    // The argument is a semicolon-separated list of decimal Ids, for example
                    // "13;21;". The trailing separator is trimmed so that Split yields no empty
                    // entry, which int.Parse would reject.
                    data[0] = data[0].TrimEnd(';');
                    string[] removeItemsArray = data[0].Split(';');
                    foreach (var item in removeItemsArray)
                    {
                        // Each decimal Id is matched against the hex cases in GetStringToRemove,
                        // so 13 matches 0x0D. An unknown Id maps to an empty string and removes
                        // nothing.
                        int itemId = int.Parse(item);
                        string textToRemove = GetStringToRemove(itemId);
                        RemoveItemFromList(textToRemove);
                    }

                    // The current selection may have been one of the removed items, so it is
                    // cleared and Start is disabled until the user picks again.
                    SelectedEnumeration = null;
                    StartTestEnabled = false;
                    RaisePropertyChanged(() => Enumerations);
                    RaisePropertyChanged(() => SelectedEnumeration);
                    // Runs on the UI thread so that WPF re-evaluates the CanExecute state of its
                    // commands after the list and selection changed.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                    break;

                case TestCommand.EnableSelection:
                    // Do nothing
                    break;

                default:
                    break;
            }

            return consumed;
        }

        /// <summary>
        /// Identify what text should be remove from the enumeration list
        /// </summary>
        /// <param name="itemId">The parameter that given by a command and assigned to an output</param>
        /// <returns>The text of the item that will be removed</returns>
        private string GetStringToRemove(int itemId)
        {
            // Returns an empty string for any Id without a case, and RemoveItemFromList treats an
            // empty string as nothing to remove.
            string stringToRemove = string.Empty;

            switch (itemId)
            {
                case 0x0D:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case13String;
                    break;
                case 0x0E:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case14String;
                    break;
                case 0x15:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case21String;
                    break;
                case 0x16:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case22String;
                    break;
                case 0x17:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case23String;
                    break;
                case 0x18:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case24String;
                    break;
                case 0x25:
                    stringToRemove = Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.Case37String;
                    break;
                default:
                    break;
            }

            return stringToRemove;
        }
        /// <summary>
        /// Method that removes the desired item from the Enumerations list
        /// </summary>
        /// <param name="textToRemove">Text of the item that will be removed of the list</param>
        private void RemoveItemFromList(string textToRemove)
        {
            // Only the first item whose Value equals the text is removed. The Ids of the items
            // that remain keep their original table indexes.
            if (textToRemove.Length > 0)
            {
                try
                {
                    EnumItem itemToRemove = Enumerations.FirstOrDefault(en => en.Value.Equals(textToRemove));
                    if (itemToRemove != null)
                    {
                        // Remove the item from the list
                        Enumerations.Remove(itemToRemove);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnStart()
        {
            int output;

            // Nothing is sent unless the selected item has an integer Id. This method also
            // requires that a StartTest message has already set Datapoint, because its
            // LongDescription names the result.
            if (SelectedEnumeration != null && int.TryParse(SelectedEnumeration.Id, out output))
            {
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                }
                testInProgress = true;
                string value = GenerateStartString(output);

                // For example, Id 0 with Duration "500" sends "<SendStartTest>§1§32§500§":
                // stringArray[0] is "1", and bitArray[0] is 6, which gives 2^(6-1) = 32.
                Module.SendMessageResponse((short)TestCommand.START, value);
            }
        }

        /// <summary>
        /// Because the method is async void, the caller does not wait for the delay. The busy
        /// message is shown for lifeTimeExit milliseconds, then the result is stored and
        /// base.OnQuit runs, in that order.
        /// </summary>
        protected override async void OnQuit()
        {
            if (displayOnExit)
            {
                MessengerInstance.Send(new NotificationMessage<string>(messageExit, "Show Busy Message"));
                await Task.Delay(lifeTimeExit);
                MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
            }

            // A result exists only if Start was pressed at least once. It is stored with every
            // completion line gathered since then.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<Dorvodor.VehicleHistory.Data.IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        /// <summary>
        /// Generate string I
        /// </summary>
        /// <param name="selectedEnumId">Selected output pin</param>
        /// <returns>The string to be used at the output pin</returns>
        private string GenerateStartString(int selectedEnumId)
        {
            // The entries are indexed by the selected item's Id and must stay aligned with the
            // seventeen texts in PopulateComboBoxItems and with bitArray.
            string[] stringArray = new string[17] { "1", "1", "2", "2", "2", "2", "2", "1", "1", "2", "2", "2", "1", "1", "1", "1", "3" };

            string[] byteArray = GetByteValueArray();

            // The fields are separated by '§', and the last one is followed by a trailing '§'.
            return string.Format("{0:d}§{1}§{2}§{3}§", (int)TestCommand.SendStartTest, stringArray[selectedEnumId], byteArray[selectedEnumId], this.Duration);
        }

        /// <summary>
        /// Method that generates the correct byting array
        /// </summary>
        /// <returns>Byte values that identifies what outputs will be activated</returns>
        private string[] GetByteValueArray()
        {
            // This list represents the bit for every byte for every output
            int[] bitArray = new int[17] { 6, 5, 6, 5, 2, 8, 7, 8, 7, 1, 4, 3, 4, 3, 2, 1, 2 };

            // Generate the byte value to active each output
            string[] byteArray = new string[bitArray.Length];
            for (int i = 0; i < bitArray.Length; i++)
            {
                // Turns each 1-based bit number into its power of two, so 1 gives 1, 5 gives 16
                // and 8 gives 128.
                byteArray[i] = ((int)Math.Pow(2, bitArray[i] - 1)).ToString();
            }

            return byteArray;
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
                // With the fixed bounds "0" and "1000", both parses succeed. The check is
                // inclusive, so 1000 passes and 1001 fails.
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
        /// Populates the options for this test
        /// </summary>
        private void PopulateComboBoxItems()
        {
            // The list order sets each item's Id, shown in the trailing comments. The Ids are the
            // indexes into the tables in GenerateStartString.
            IList<string> texts = new List<string>
                {
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.SteerAxleLeftReleaseValve, // 0
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.SteerAxleLeftHoldValve, // 1
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.SteerAxleRightReleaseValve, // 2
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.SteerAxleRightHoldValve, // 3
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.SteerAxleTractionValve, // 4
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DriveAxleLeftReleaseValve, // 5
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DriveAxleLeftHoldValve, // 6
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DriveAxleRightReleaseValve, // 7
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DriveAxleRightHoldValve, // 8
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DriveAxleTractionValve, // 9
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.AddAxleLeftReleaseValve, // 10
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.AddAxleLeftHoldValve, // 11
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.AddAxleRightReleaseValve, // 12
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.AddAxleRightHoldValve, // 13
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.DifferentialLock, // 14
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.RetarderRelay, // 15
                    Dorvodor.Hds.Plugin.Cydanor.Properties.Resources.RelayValve // 16
                };

            Enumerations = new ObservableCollection<EnumItem>();
            for (int i = 0; i < texts.Count; i++)
            {
                // Each Id is the item's position as a string, from "0" to "16", and the text is
                // its display Value.
                Enumerations.Add(new EnumItem(i.ToString(), texts[i]));
            }
        }
    }
}
