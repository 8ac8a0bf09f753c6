/*
 * Shows one password entry per access level an ECU reports and sends the technician's entries back
 * to it. ParseMessage dispatches on the numeric command in the first field: a start message builds
 * the entries, an update-success message with sub-command 5 refreshes their states, and a stop
 * message is echoed back. Both start and update pass their trailing KEY=value fields through
 * HandleSubCommand, which fills the shared level lists, and Update then applies those lists to
 * PasswordEntries. The lists must therefore be parsed before the entries are built or updated.
 * OnStart and OnSendQuitMessage turn the entries back into §-separated replies, and SetButtons
 * keeps Start enabled only while every required level has a saved value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.Properties;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class EnterPasswordViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Custom labels from the NAMES sub-command, by position; an entry with no label here, or a
        /// blank one, is named by its 1-based level number instead.
        /// </summary>
        private List<string> specifiedNamed;
        /// <summary>
        /// This list and the three below hold 1-based level numbers as strings; each is replaced,
        /// not merged, whenever its sub-command arrives.
        /// </summary>
        private List<string> askPasswordList;
        private List<string> neededPasswordList;
        private List<string> setPasswordList;
        private List<string> wrongPasswordList;

        public EnterPasswordViewModel()
        {
            PasswordEntries = new ObservableCollection<PasswordEntryModel>();

            // At design time the designer gets seven sample levels so the layout can be previewed;
            // at run time the collection starts empty and is filled by the start message.
            if (IsInDesignMode)
            {
                PasswordEntries = new ObservableCollection<PasswordEntryModel>(new[]
                {
                    new PasswordEntryModel(4) { Name = Resources.Level + " 1:" },
                    new PasswordEntryModel(4) { Name = Resources.Level + " 2:", Required = true, State = PasswordState.Ask},
                    new PasswordEntryModel(4) { Name = Resources.Level + " 3:", State = PasswordState.Ask},
                    new PasswordEntryModel(4) { Name = Resources.Level + " 4:" },
                    new PasswordEntryModel(4) { Name = Resources.Level + " 5:" },
                    new PasswordEntryModel(4) { Name = Resources.Level + " 6:" },
                    new PasswordEntryModel(4) { Name = Resources.Level + " 7:" }
                });
            }

            // Prepare to populate the MinimumLength & MaximumLength variables
            MinimumLength = 0;
            // 255 is also the fallback when a MAX value fails to parse, and MaximumLength is the
            // length limit handed to each new entry.
            MaximumLength = 255;

            // Initialize Lists
            specifiedNamed = new List<string>();
            askPasswordList = new List<string>();
            neededPasswordList = new List<string>();
            setPasswordList = new List<string>();
            wrongPasswordList = new List<string>();

            // Enable Start Button
            StartTestEnabled = true;
            // Allow Action from user
            TestAcceptingInput = true;

            ProgressText = Properties.Resources.EnterPasswordInstructions;
        }

        public ObservableCollection<PasswordEntryModel> PasswordEntries { get; set; }
        // Store the minimum length value for a password entry
        public int MinimumLength
        {
            get;
            set;
        }
        // Store the maximum length value for a password entry
        public int MaximumLength
        {
            get;
            set;
        }

        public override void ParseMessage(string[] fields)
        {
            // Null or empty messages are ignored, as is a first field that is not a 16-bit integer
            // or names another command.
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            if (Int16.TryParse(fields[0], out var command))
            {
                switch (command)
                {
                    case (Int16)TestCommand.StartSpecialTest:
                        HandleStartSpecialTestMessage(fields);
                        break;
                    case (Int16)TestCommand.UpdateSuccess:
                        HandleUpdateSuccess(fields);
                        break;
                    case (Int16)TestCommand.StopTest:
                        HandleStopTest();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Start stays disabled while any entry marked Required by the NEED list has a null or
        /// empty Saved value; entries that are not required never block it.
        /// </summary>
        private void SetButtons()
        {
            // Start
            StartTestEnabled = !PasswordEntries.Any(pe => pe.Required && String.IsNullOrEmpty(pe.Saved));
        }

        /// <summary>
        /// Handles a STOP_TEST command message.
        /// </summary>
        private void HandleStopTest()
        {
            // The reply is only the stop command number followed by the § separator, with no
            // payload.
            string message = string.Format("{0:d}§", (int)TestCommand.StopTest);
            Module.SendMessageResponse(0, message);
        }

        /// <summary>
        /// Handles an UPDATE_SUCCESS command message.
        /// </summary>
        /// <param name="fields">message contents</param>
        private void HandleUpdateSuccess(string[] fields)
        {
            var index = 1;

            // fields[1] is the update kind; only kind 5 carries sub-commands, which are every
            // field after it.
            var command = int.Parse(fields[index++]);

            // Sub command
            if (command == 5)
            {
                var subLength = fields.Length - index;
                var subCommands = new string[subLength];
                Array.Copy(fields, index, subCommands, 0, subLength);
                index += subLength;

                HandleSubCommand(subCommands);

                // NEED is not re-applied here, so Required flags from the start message stay as
                // they were; the order ASK, SET, WRONG lets a later list override the state an
                // earlier one set for the same level.
                Update("ASK");
                Update("SET");
                Update("WRONG");
            }
        }

        /// <summary>
        /// Handles a START_SPECIAL_TEST command message.
        /// </summary>
        /// <param name="fields">message contents</param>
        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // fields[1] is not read; fields[2] is the number of levels, and a value that fails to
            // parse leaves total at 0, so no entries are created.
            var index = 2;

            int total;
            int.TryParse(fields[index++], out total);
            
            // Every field after the count is a KEY=value sub-command.
            var length = fields.Length - index;

            var subCommands = new string[length];
            Array.Copy(fields, index, subCommands, 0, length);
            index += length;

            // Sub-commands are handled before the entries are built so that MAX and NAMES from
            // this same message already apply to them.
            HandleSubCommand(subCommands);

            // Refresh List
            for (var i = 0; i < total; i++)
            {
                // Retrieve the password name and store it along with the maximum length value for a password entry
                var entry = new PasswordEntryModel(MaximumLength)
                {
                    Name = SetPasswordNameByIndex(i)
                };

                // Each entry re-evaluates the Start button whenever its text changes.
                entry.TextChangedEventHandler += PasswordEntry_TextChangedEventHandler;

                PasswordEntries.Add(entry);
            }

            // Sub Commands
            Update("NEED");
            Update("ASK");
            Update("SET");
            Update("WRONG");

            SetButtons();
        }

        /// <summary>
        /// Example: with NAMES=Service;;Factory, index 0 gives Service, index 1 falls back to the
        /// Level 2: label because its item is blank, and index 3 gives Level 4: because the list
        /// has only three items.
        /// </summary>
        private string SetPasswordNameByIndex(int index)
        { 
            if (this.specifiedNamed.Count > index && !String.IsNullOrWhiteSpace(this.specifiedNamed[index]))
                return this.specifiedNamed[index];

            return $"{Properties.Resources.Level} {index + 1}:";
        }

        private void PasswordEntry_TextChangedEventHandler(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void HandleSubCommand(string[] subCommands)
        {
            foreach (string subCommand in subCommands)
            {
                // The key is the text before the first '=' and the value is the text between the
                // first and second '='; unknown keys are ignored.
                string[] parms = subCommand.Split('=');
                switch (parms[0])
                {
                    case "INFO":
                        // An empty INFO value restores the default instructions.
                        ProgressText = String.IsNullOrEmpty(parms[1])
                            ? Properties.Resources.EnterPasswordInstructions
                            : parms[1];
                        break;
                    case "MIN":
                        // Populate the MinimumLength with the provided value or 0
                        this.MinimumLength = !Int32.TryParse(parms[1], out Int32 minimumValue) ? 0 : minimumValue;
                        break;
                    case "MAX":
                        // Populate MaximumLength with the provided value or 255
                        this.MaximumLength = !Int32.TryParse(parms[1], out Int32 maximumValue) ? 255 : maximumValue;
                        break;
                    case "NAMES":
                        // Populate the specifiedName lists or create a new empty list
                        this.specifiedNamed = parms.Length < 2 || String.IsNullOrWhiteSpace(parms[1])
                            ? new List<string>()
                            : parms[1].Split(';').ToList();
                        break;
                    case "NEED":
                        // Passwords needed but should not Ask
                        neededPasswordList = parms.Length < 2 || String.IsNullOrWhiteSpace(parms[1]) ? new List<string>() : parms[1].Split(';').ToList();
                        break;
                    case "ASK":
                        // Passwords that should Ask but NO NOT needed to proceed
                        askPasswordList = parms.Length < 2 || String.IsNullOrWhiteSpace(parms[1]) ? new List<string>() : parms[1].Split(';').ToList();
                        break;
                    case "SET":
                        // Passwords that are already stored
                        setPasswordList = parms.Length < 2 || String.IsNullOrWhiteSpace(parms[1]) ? new List<string>() : parms[1].Split(';').ToList();
                        break;
                    case "WRONG":
                        // Passwords that are incorrect
                        wrongPasswordList = parms.Length < 2 || String.IsNullOrWhiteSpace(parms[1]) ? new List<string>() : parms[1].Split(';').ToList();
                        break;
                }
            }
        }

        /// <summary>
        /// Example: with entries 1 and 3 in the Entered state, the reply is the UserCancel number,
        /// then §1;3;§; with none entered it ends in §§.
        /// </summary>
        protected override void OnSendQuitMessage()
        {
            var output = string.Format("{0:d}§", (int)TestCommand.QuitTestButtonClicked);

            for (int i = 0; i < PasswordEntries.Count; i++)
            {
                if (PasswordEntries[i].State == PasswordState.Entered)
                {
                    output += (i + 1).ToString() + ";";
                }
            }

            output += "§";

            Module.SendMessageResponse(0, output);
        }

        /// <summary>
        /// Only enabled entries have their displayed text copied into Saved; disabled entries keep
        /// whatever Saved already held.
        /// </summary>
        private void UpdateValue()
        {
            for (int i = 0; i < PasswordEntries.Count; i++)
            {
                if (PasswordEntries[i].IsEnabled)
                {
                    PasswordEntries[i].Saved = PasswordEntries[i].Display;
                }
            }
        }

        /// <summary>
        /// The reply lists, after ASK=, the 1-based levels that are enabled but still empty, then
        /// one level=password field for each enabled level with a value; disabled levels appear in
        /// neither part. Example: levels 1 and 3 saved as abcd and wxyz with level 2 empty gives
        /// the Ackn number, then §ASK=2;§1=abcd§3=wxyz§.
        /// </summary>
        protected override void OnStart()
        {
            // Save
            UpdateValue();

            // Create Shopping List
            StringBuilder cradle = new StringBuilder();
            StringBuilder passwords = new StringBuilder();

            passwords.Append("ASK=");

            for (int i = 0; i < PasswordEntries.Count; i++)
            {
                if (!String.IsNullOrEmpty(PasswordEntries[i].Saved) && PasswordEntries[i].IsEnabled)
                {
                    cradle.Append((i + 1).ToString());
                    cradle.Append('=');
                    cradle.Append(PasswordEntries[i].Saved);
                    cradle.Append('§');
                }
                else if (PasswordEntries[i].IsEnabled)
                {
                    passwords.Append(i + 1);
                    passwords.Append(";");
                }
            }

            passwords.Append('§');

            string message = string.Format("{0:d}§", (int)TestCommand.StartTestButtonClicked);
                message += passwords.ToString();
                message += cradle.ToString();

            Module.SendMessageResponse(0, message);
        }

        /// <summary>
        /// Maps a list key to the state it applies; an unrecognised key leaves holding empty, so
        /// nothing changes.
        /// </summary>
        private void Update(string key)
        { 
            List<string> holding = new List<string>();
            PasswordState state = PasswordState.Default;
            bool required = false;

            switch (key)
            {
                case "NEED":
                    required = true;
                    state = PasswordState.Ask;
                    holding = neededPasswordList;
                    break;
                case "ASK":
                    state = PasswordState.Ask;
                    holding = askPasswordList;
                    break;
                case "SET":
                    state = PasswordState.Entered;
                    holding = setPasswordList;
                    break;
                case "WRONG":
                    state = PasswordState.Incorrect;
                    holding = wrongPasswordList;
                    break;
            }

            foreach (var level in holding)
            {
                // Items that are not integers are skipped; numbers are 1-based, so level 1 updates
                // PasswordEntries[0], and every number must lie within the current entry count.
                if (int.TryParse(level, out var index))
                {
                    PasswordEntries[index-1].State = state;

                    // Required is only ever switched on here, never cleared, so a level stays
                    // required once NEED has named it.
                    if (required)
                    { 
                        PasswordEntries[index - 1].Required = required;
                    }
                }
            }
        }
    }
}
