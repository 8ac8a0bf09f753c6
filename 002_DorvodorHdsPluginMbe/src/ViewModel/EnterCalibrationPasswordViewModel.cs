/*
 * Drives the calibration password screen for seven levels, keeping each level's state, shown text,
 * editability and last sent value in four parallel seven-entry lists indexed by level minus one.
 * Messages from the diagnostic service arrive in ParseMessage, and their ASK, SET and WRONG level
 * lists pass through Update, which rewrites the lists. UpdateView then copies each changed level
 * into its bound properties. On start the editable entries are copied to the saved list and sent
 * with an ACK, and on quit the levels in Entered state are reported. The lists must exist before
 * the Level properties are set, because those setters write into passwordsDisplayed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GalaSoft.MvvmLight;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Mbe.Entities;
using Dorvodor.Hds.Plugin.Mbe.Properties;

namespace Dorvodor.Hds.Plugin.Mbe.ViewModel
{

    public class EnterCalibrationPasswordViewModel : PluginViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Per-level state from the service, where index 0 is level 1; OnSendQuitMessage reads it
        /// to list the accepted levels.
        /// </summary>
        private readonly List<PasswordState> passwordStates;
        /// <summary>
        /// Text currently in each level's field, written both by Update and by the Level properties
        /// when the user types.
        /// </summary>
        private readonly List<string> passwordsDisplayed;
        /// <summary>
        /// Values last sent by OnStart; they start empty and are only overwritten for levels that
        /// are editable at that moment, so a level that later stops being editable keeps its older
        /// value and it is sent again on each start.
        /// </summary>
        private readonly List<string> passwordsSaved;
        /// <summary>
        /// Whether each level's field is editable; once no entry is true, UpdateView turns Start
        /// off.
        /// </summary>
        private readonly List<bool> passwordEnabled;

        /// <summary>
        /// Raw ASK, SET and WRONG lists from the latest 201 or 206/701 message, each in the form
        /// Update reads, such as "ASK=2;5;".
        /// </summary>
        private string askPasswordList;
        private string setPasswordList;
        private string wrongPasswordList;
        private string leval1Password;
        private string leval2Password;
        private string leval3Password;
        private string leval4Password;
        private string leval5Password;
        private string leval6Password;
        private string leval7Password;

        #endregion

        public EnterCalibrationPasswordViewModel() : base()
        {
            // All lists start with seven entries: state Default, text NoPasswordSet, not editable,
            // nothing saved.
            passwordStates = Enumerable.Repeat(PasswordState.Default, 7).ToList();
            passwordsDisplayed = Enumerable.Repeat(Resources.NoPasswordSet, 7).ToList();
            passwordEnabled = Enumerable.Repeat(false, 7).ToList();
            passwordsSaved = Enumerable.Repeat(string.Empty, 7).ToList();
            StartTestEnabled = true;
            TestAcceptingInput = true;
            ProgressText = Resources.EnterPasswordPressSend;

            // These must run after the lists exist because each setter mirrors into
            // passwordsDisplayed; the backing fields start null, so Set reports a change and
            // raises PropertyChanged.
            Level1PasswordValue = Resources.NoPasswordSet;
            Level2PasswordValue = Resources.NoPasswordSet;
            Level3PasswordValue = Resources.NoPasswordSet;
            Level4PasswordValue = Resources.NoPasswordSet;
            Level5PasswordValue = Resources.NoPasswordSet;
            Level6PasswordValue = Resources.NoPasswordSet;
            Level7PasswordValue = Resources.NoPasswordSet;
        }

        #region Public Properties

        /// <summary>
        /// Bound to the level 1 field; Set returns true only when the value changed, and only then
        /// is the new text mirrored into passwordsDisplayed[0]. Levels 2 to 7 follow the same
        /// pattern with indexes 1 to 6.
        /// </summary>
        public string Level1PasswordValue
        {
            get => leval1Password;
            set
            {
                if (Set(ref leval1Password, value))
                {
                    passwordsDisplayed[0] = leval1Password;
                }
            }
        }

        public string Level2PasswordValue
        {
            get => leval2Password;
            set
            {
                if (Set(ref leval2Password, value))
                {
                    passwordsDisplayed[1] = leval2Password;
                }
            }
        }

        public string Level3PasswordValue
        {
            get => leval3Password; set
            {
                if (Set(ref leval3Password, value))
                {
                    passwordsDisplayed[2] = leval3Password;
                }
            }
        }
        public string Level4PasswordValue
        {
            get => leval4Password;
            set
            {
                if (Set(ref leval4Password, value))
                {
                    passwordsDisplayed[3] = leval4Password;
                }
            }
        }

        public string Level5PasswordValue
        {
            get => leval5Password;
            set
            {
                if (Set(ref leval5Password, value))
                {
                    passwordsDisplayed[4] = leval5Password;
                }
            }
        }

        public string Level6PasswordValue
        {
            get => leval6Password;
            set
            {
                if (Set(ref leval6Password, value))
                {
                    passwordsDisplayed[5] = leval6Password;
                }
            }
        }

        public string Level7PasswordValue
        {
            get => leval7Password;
            set
            {
                if (Set(ref leval7Password, value))
                {
                    passwordsDisplayed[6] = leval7Password;
                }
            }
        }


        /// <summary>
        /// Plain auto-properties that raise no change notification themselves; UpdateView raises it
        /// after assigning them.
        /// </summary>
        public bool Level1PasswordEnabled { get; set; }
        public bool Level2PasswordEnabled { get; set; }
        public bool Level3PasswordEnabled { get; set; }
        public bool Level4PasswordEnabled { get; set; }
        public bool Level5PasswordEnabled { get; set; }
        public bool Level6PasswordEnabled { get; set; }
        public bool Level7PasswordEnabled { get; set; }

        #endregion


        /// <summary>
        /// Dispatches on the numeric status in fields[0]; a null or empty array, a status that does
        /// not parse as a short, or an unlisted status is ignored.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            if (short.TryParse(fields[0], out short messageStatus))
            {
                switch (messageStatus)
                {
                    case 201:
                        HandleStartSpecialTestMessage(fields);
                        break;

                    case 206:
                        HandleUpdateSuccess(fields);
                        break;

                    case (short)TestCommand.STOP:
                        HandleStopTest();
                        break;
                }
            }
        }

        /// <summary>
        /// Answers a STOP request by echoing the STOP command code followed by the field separator.
        /// </summary>
        private void HandleStopTest()
        {
            string tx = $"{(short)TestCommand.STOP}§";
            _ = Module.SendMessageResponse(0, tx);
        }

        private void HandleUpdateSuccess(string[] fields)
        {
            // Only acts when fields[1] is 701, where the three lists sit in fields[2] to
            // fields[4]; int.Parse throws if fields[1] is not a number.
            if (int.Parse(fields[1]) == 701)
            {
                askPasswordList = fields[2];
                setPasswordList = fields[3];
                wrongPasswordList = fields[4];
                // Order matters: a level named in more than one list ends with the state of the
                // last list applied, so WRONG wins over SET and SET over ASK.
                Update("ASK");
                Update("SET");
                Update("WRONG");
            }

        }

        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // The start message carries the same three lists one field later, in fields[3] to
            // fields[5].
            askPasswordList = fields[3];
            setPasswordList = fields[4];
            wrongPasswordList = fields[5];
            Update("ASK");
            Update("SET");
            Update("WRONG");
        }


        /// <summary>
        /// Reports accepted levels: with levels 1 and 4 in Entered state it sends the QUIT code,
        /// then "§1;4;§", and with none it sends the code, then "§§".
        /// </summary>
        protected override void OnSendQuitMessage()
        {
            string tx = $"{(short)TestCommand.QUIT}§";
            for (int index = 0; index < 7; index++)
            {
                if (passwordStates[index] == PasswordState.Entered)
                {
                    tx += $"{index + 1};";
                }
            }
            tx += "§";
            _ = Module.SendMessageResponse(0, tx);
        }

        /// <summary>
        /// Snapshots what the user typed into editable levels so OnStart sends it; levels that are
        /// not editable keep their earlier saved value.
        /// </summary>
        private void UpdateValue()
        {
            for (int index = 0; index < 7; index++)
            {
                if (passwordEnabled[index])
                {
                    passwordsSaved[index] = passwordsDisplayed[index];
                }
            }
        }

        /// <summary>
        /// Builds the ACK code, "§ASK=" with the levels still asked, then "level=value§" pairs. A
        /// level with a saved value goes into the pairs, and an editable level with nothing saved
        /// is listed as asked. Example: level 1 saved "abc" and level 3 editable and blank gives
        /// the ACK code, then "§ASK=3;§1=abc§".
        /// </summary>
        protected override void OnStart()
        {
            UpdateValue();

            var passwordPairs = new StringBuilder();
            var askedLevels = new StringBuilder();
            askedLevels.Append("ASK=");

            for (int index = 0; index < 7; index++)
            {
                if (passwordsSaved[index].Length != 0)
                {
                    passwordPairs.Append((index + 1).ToString());
                    passwordPairs.Append('=');
                    passwordPairs.Append(passwordsSaved[index]);
                    passwordPairs.Append('§');
                }
                else if (passwordEnabled[index])
                {
                    askedLevels.Append(index + 1);
                    askedLevels.Append(";");
                }
            }
            // The ASK part is always sent, even as "ASK=§" when no level is pending.
            askedLevels.Append('§');

            string tx = $"{(short)TestCommand.StartTestButtonClicked}§";
            tx += askedLevels.ToString();
            tx += passwordPairs.ToString();
            _ = Module.SendMessageResponse(0, tx);
        }

        /// <summary>
        /// Applies one list to the per-level state; startIndex skips the prefix, 4 for "ASK=" and
        /// "SET=" and 6 for "WRONG=".
        /// </summary>
        private void Update(string key)
        {
            string pwList = string.Empty;
            PasswordState state = PasswordState.Default;
            int startIndex = 4;
            switch (key)
            {
                case "ASK":
                    state = PasswordState.Ask;
                    pwList = askPasswordList;
                    break;

                case "SET":
                    state = PasswordState.Entered;
                    pwList = setPasswordList;
                    break;

                case "WRONG":
                    state = PasswordState.Incorrect;
                    pwList = wrongPasswordList;
                    startIndex = 6;
                    break;
            }

            // A list without its key= marker leaves every level untouched.
            if (pwList.IndexOf(key + "=") >= 0)
            {
                // The prefix is taken to sit at position 0. Example: "ASK=2;5;" gives "2;5;",
                // split into "2", "5" and "", so levels 2 and 5 change and the trailing empty
                // piece fails TryParse and is skipped.
                string str = pwList.Substring(startIndex);
                if (!string.IsNullOrEmpty(str))
                {
                    foreach (string s in str.Split(';'))
                    {
                        if (int.TryParse(s, out int result))
                        {
                            // A level number outside 1 to 7 throws ArgumentOutOfRangeException
                            // from the list indexer.
                            passwordStates[result - 1] = state;
                            switch (state)
                            {
                                // Asked and rejected levels become editable; asked ones are
                                // blanked for typing, while rejected ones show the
                                // incorrect-password text.
                                case PasswordState.Ask:
                                    passwordsDisplayed[result - 1] = string.Empty;
                                    passwordEnabled[result - 1] = true;
                                    break;

                                case PasswordState.Default:
                                    passwordsDisplayed[result - 1] = Resources.NoPasswordSet;
                                    passwordEnabled[result - 1] = false;
                                    break;

                                case PasswordState.Entered:
                                    passwordsDisplayed[result - 1] = Resources.PasswordEntered;
                                    passwordEnabled[result - 1] = false;
                                    break;

                                case PasswordState.Incorrect:
                                    passwordsDisplayed[result - 1] = Resources.PasswordIncorrect;
                                    passwordEnabled[result - 1] = true;
                                    break;
                            }
                            UpdateView(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes one level's text and editability into its bound properties. The value setter only
        /// notifies on change and the Enabled properties never notify, so both are raised
        /// explicitly here. A level number outside 1 to 7 updates no properties.
        /// </summary>
        private void UpdateView(int levelNumber)
        {

            switch (levelNumber)
            {
                case 1:
                    Level1PasswordValue = passwordsDisplayed[0];
                    Level1PasswordEnabled = passwordEnabled[0];
                    RaisePropertyChanged("Level1PasswordValue");
                    RaisePropertyChanged("Level1PasswordEnabled");
                    break;

                case 2:
                    Level2PasswordValue = passwordsDisplayed[1];
                    Level2PasswordEnabled = passwordEnabled[1];
                    RaisePropertyChanged("Level2PasswordValue");
                    RaisePropertyChanged("Level2PasswordEnabled");
                    break;

                case 3:
                    Level3PasswordValue = passwordsDisplayed[2];
                    Level3PasswordEnabled = passwordEnabled[2];
                    RaisePropertyChanged("Level3PasswordValue");
                    RaisePropertyChanged("Level3PasswordEnabled");
                    break;

                case 4:
                    Level4PasswordValue = passwordsDisplayed[3];
                    Level4PasswordEnabled = passwordEnabled[3];
                    RaisePropertyChanged("Level4PasswordValue");
                    RaisePropertyChanged("Level4PasswordEnabled");
                    break;

                case 5:
                    Level5PasswordValue = passwordsDisplayed[4];
                    Level5PasswordEnabled = passwordEnabled[4];
                    RaisePropertyChanged("Level5PasswordValue");
                    RaisePropertyChanged("Level5PasswordEnabled");
                    break;

                case 6:
                    Level6PasswordValue = passwordsDisplayed[5];
                    Level6PasswordEnabled = passwordEnabled[5];
                    RaisePropertyChanged("Level6PasswordValue");
                    RaisePropertyChanged("Level6PasswordEnabled");
                    break;

                case 7:
                    Level7PasswordValue = passwordsDisplayed[6];
                    Level7PasswordEnabled = passwordEnabled[6];
                    RaisePropertyChanged("Level7PasswordValue");
                    RaisePropertyChanged("Level7PasswordEnabled");
                    break;
            }


            // Once no level is editable, Start is switched off, and nothing here switches it back
            // on.
            if (!passwordEnabled.Contains(true))
            {
                StartTestEnabled = false;
            }
        }

    }
}
