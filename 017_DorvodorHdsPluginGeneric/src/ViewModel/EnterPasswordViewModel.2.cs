using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorvodor.Hds.Plugin.Generic.Properties;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Screen that collects passwords for protected levels; entries are created from the start
    /// message and addressed by their 1-based level number in every list and reply.
    /// </summary>
    public class EnterPasswordViewModel : PluginViewModelBase
    {
        private List<string> specifiedNamed;

        private List<string> askPasswordList;

        private List<string> neededPasswordList;

        private List<string> setPasswordList;

        private List<string> wrongPasswordList;

        public ObservableCollection<PasswordEntryModel> PasswordEntries { get; set; }

        public int MinimumLength { get; set; }

        public int MaximumLength { get; set; }

        public EnterPasswordViewModel()
        {
            PasswordEntries = new ObservableCollection<PasswordEntryModel>();
            // Sample entries only show in the designer; at run time the list starts empty and is
            // filled by the start message.
            if (IsInDesignMode)
            {
                PasswordEntries = new ObservableCollection<PasswordEntryModel>
                {
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 1:"
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 2:",
                        Required = true,
                        State = PasswordState.Ask
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 3:",
                        State = PasswordState.Ask
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 4:"
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 5:"
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 6:"
                    },
                    new PasswordEntryModel(4)
                    {
                        Name = Resources.Level + " 7:"
                    }
                };
            }
            // Defaults until the start message sends MIN or MAX; entries are built with
            // MaximumLength, so the sub-commands must be read before the entries are created.
            MinimumLength = 0;
            MaximumLength = 255;
            specifiedNamed = new List<string>();
            askPasswordList = new List<string>();
            neededPasswordList = new List<string>();
            setPasswordList = new List<string>();
            wrongPasswordList = new List<string>();
            StartTestEnabled = true;
            TestAcceptingInput = true;
            ProgressText = Resources.EnterPasswordInstructions;
        }

        /// <summary>
        /// The first field is the message code; an empty, null or non-numeric code is ignored.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }
            if (short.TryParse(fields[0], out var result))
            {
                switch (result)
                {
                    case 201:
                        HandleStartSpecialTestMessage(fields);
                        break;
                    case 206:
                        HandleUpdateSuccess(fields);
                        break;
                    case 215:
                        HandleStopTest();
                        break;
                }
            }
        }

        private void SetButtons()
        {
            // Start stays disabled while any required entry has no saved value; an empty string
            // counts as missing.
            StartTestEnabled = !PasswordEntries.Any((PasswordEntryModel pe) => pe.Required && string.IsNullOrEmpty(pe.Saved));
        }

        private void HandleStopTest()
        {
            // Acknowledges the stop request with the same code and an empty body.
            string request = $"{215:d}§";
            Module.SendMessageResponse(0, request);
        }

        private void HandleUpdateSuccess(string[] fields)
        {
            int num = 1;
            // Only sub-type 5 carries state lists; any other value leaves the entries unchanged. A
            // non-numeric value throws here.
            if (int.Parse(fields[num++]) == 5)
            {
                // Everything after the sub-type is sub-commands, for example fields of 7 give 5
                // sub-commands from index 2 on.
                int num2 = fields.Length - num;
                string[] array = new string[num2];
                Array.Copy(fields, num, array, 0, num2);
                num += num2;
                HandleSubCommand(array);
                // NEED is not reapplied after an update, so the Required flags set at start are
                // kept.
                Update("ASK");
                Update("SET");
                Update("WRONG");
            }
        }

        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // The count of levels sits at index 2; if it does not parse, result is 0 and no
            // entries are created.
            int num = 2;
            int.TryParse(fields[num++], out var result);
            int num2 = fields.Length - num;
            string[] array = new string[num2];
            Array.Copy(fields, num, array, 0, num2);
            num += num2;
            // Sub-commands are applied first so NAMES and MAX are known when the entries below are
            // built.
            HandleSubCommand(array);
            for (int i = 0; i < result; i++)
            {
                PasswordEntryModel passwordEntryModel = new PasswordEntryModel(MaximumLength);
                passwordEntryModel.Name = SetPasswordNameByIndex(i);
                passwordEntryModel.TextChangedEventHandler += PasswordEntry_TextChangedEventHandler;
                PasswordEntries.Add(passwordEntryModel);
            }
            // NEED runs before ASK, SET and WRONG, so a later list can replace the Ask state it
            // sets while Required stays.
            Update("NEED");
            Update("ASK");
            Update("SET");
            Update("WRONG");
            SetButtons();
        }

        private string SetPasswordNameByIndex(int index)
        {
            // A missing or blank name falls back to "Level n:", for example index 2 gives "Level
            // 3:".
            if (specifiedNamed.Count > index && !string.IsNullOrWhiteSpace(specifiedNamed[index]))
            {
                return specifiedNamed[index];
            }
            return $"{Resources.Level} {index + 1}:";
        }

        private void PasswordEntry_TextChangedEventHandler(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// Each sub-command is KEY=value; unknown keys are skipped. A list value is split on ';'
        /// and a blank value clears that list.
        /// </summary>
        private void HandleSubCommand(string[] subCommands)
        {
            foreach (string text in subCommands)
            {
                string[] array = text.Split('=');
                switch (array[0])
                {
                    case "INFO":
                        // A text without '=' has no second part, so INFO, MIN and MAX need a value
                        // to be present.
                        ProgressText = (string.IsNullOrEmpty(array[1]) ? Resources.EnterPasswordInstructions : array[1]);
                        break;
                    case "MIN":
                        // An unparsable MIN falls back to 0 and MAX to 255, the same as the
                        // constructor defaults.
                        MinimumLength = (int.TryParse(array[1], out var result) ? result : 0);
                        break;
                    case "MAX":
                        MaximumLength = (int.TryParse(array[1], out var result2) ? result2 : 255);
                        break;
                    case "NAMES":
                        specifiedNamed = ((array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1])) ? array[1].Split(';').ToList() : new List<string>());
                        break;
                    case "NEED":
                        neededPasswordList = ((array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1])) ? array[1].Split(';').ToList() : new List<string>());
                        break;
                    case "ASK":
                        askPasswordList = ((array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1])) ? array[1].Split(';').ToList() : new List<string>());
                        break;
                    case "SET":
                        setPasswordList = ((array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1])) ? array[1].Split(';').ToList() : new List<string>());
                        break;
                    case "WRONG":
                        wrongPasswordList = ((array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1])) ? array[1].Split(';').ToList() : new List<string>());
                        break;
                }
            }
        }

        /// <summary>
        /// Reports which levels are in the Entered state as a ';'-terminated list, for example
        /// levels 1 and 3 give "204§1;3;§".
        /// </summary>
        protected override void OnSendQuitMessage()
        {
            string request = $"{204:d}§";
            for (int i = 0; i < PasswordEntries.Count; i++)
            {
                if (PasswordEntries[i].State == PasswordState.Entered)
                {
                    request = request + (i + 1) + ";";
                }
            }
            request += "§";
            Module.SendMessageResponse(0, request);
        }

        /// <summary>
        /// Only enabled entries copy the displayed text into Saved; disabled ones keep their
        /// previous value.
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
        /// Builds "207§ASK=…§" followed by one "n=password§" per enabled entry with a saved value;
        /// enabled entries left empty are listed under ASK.
        /// </summary>
        protected override void OnStart()
        {
            UpdateValue();
            StringBuilder stringBuilder = new StringBuilder();
            StringBuilder stringBuilder2 = new StringBuilder();
            stringBuilder2.Append("ASK=");
            for (int i = 0; i < PasswordEntries.Count; i++)
            {
                // An entry with a saved value goes only to the password part, so a level never
                // appears in both.
                if (!string.IsNullOrEmpty(PasswordEntries[i].Saved) && PasswordEntries[i].IsEnabled)
                {
                    stringBuilder.Append((i + 1).ToString());
                    stringBuilder.Append('=');
                    stringBuilder.Append(PasswordEntries[i].Saved);
                    stringBuilder.Append('§');
                    continue;
                }
                if (PasswordEntries[i].IsEnabled)
                {
                    stringBuilder2.Append(i + 1);
                    stringBuilder2.Append(";");
                }
            }
            stringBuilder2.Append('§');
            string text = $"{207:d}§";
            text += stringBuilder2.ToString();
            text += stringBuilder.ToString();
            Module.SendMessageResponse(0, text);
        }

        private void Update(string key)
        {
            List<string> list = new List<string>();
            PasswordState passwordState = PasswordState.Default;
            bool flag = false;
            switch (key)
            {
                case "NEED":
                    flag = true;
                    passwordState = PasswordState.Ask;
                    list = neededPasswordList;
                    break;
                case "ASK":
                    passwordState = PasswordState.Ask;
                    list = askPasswordList;
                    break;
                case "SET":
                    passwordState = PasswordState.Entered;
                    list = setPasswordList;
                    break;
                case "WRONG":
                    passwordState = PasswordState.Incorrect;
                    list = wrongPasswordList;
                    break;
            }
            foreach (string item in list)
            {
                if(int.TryParse(item, out var result))
                {
                    // Numbers are 1-based level numbers; a number outside the created entries
                    // throws. Items that are not numbers are skipped.
                    PasswordEntries[result-1].State = passwordState;
                    // Only the NEED list sets Required; the other lists never clear it.
                    if (flag)
                    {
                        PasswordEntries[result - 1].Required = flag; 
                    }
                }
            }
        }
    }
}
