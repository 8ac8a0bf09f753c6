/*
 * Drives a password text box through four states. Each state sets the shown text, the length limit
 * and whether editing is allowed. Typed text is copied into Saved only while the box is enabled.
 * Gaining focus clears both the shown and saved text if the box is editable. The validate command
 * raises TextChangedEventHandler so that the owner can inspect Saved.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Properties;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    [DebuggerDisplay("{Name}:{State}:{Required}:{Enabled}:{Saved}")]
    public class PasswordEntryModel : ObservableObject
    {
        private bool required;
        private ICommand? textGotFocus;
        private ICommand? textValidateCommand;
        /// <summary>
        /// This length limit applies only in the Ask state. The other states cap the length at
        /// their fixed message's length plus one.
        /// </summary>
        private int maximum;
        private PasswordState state;
        private string? display;
        private bool isEnabled;

        public event EventHandler<EventArgs>? TextChangedEventHandler;

        public PasswordEntryModel(int maximumLength)
        {
            // Initialize enters the Default state before maximum is assigned. This order works
            // because only Ask reads maximum.
            Initialize();

            maximum = maximumLength;
        }

        public PasswordState State
        {
            get => state;
            set
            {
                // In each case, Display is assigned before IsEnabled changes. Whether the new text
                // is copied into Saved therefore depends on the previous state. For example, going
                // from Incorrect, which is enabled, to Entered copies the Entered message into
                // Saved.
                switch (value)
                {
                    case PasswordState.Ask:
                        Display = string.Empty;
                        MaximumLength = maximum;
                        IsEnabled = true;
                        break;
                    case PasswordState.Default:
                        MaximumLength = Resources.NoPasswordSet.Length + 1;
                        Display = Resources.NoPasswordSet;
                        IsEnabled = false;
                        break;
                    case PasswordState.Entered:
                        MaximumLength = Resources.Entered.Length + 1;
                        Display = Resources.Entered;
                        IsEnabled = false;
                        break;
                    case PasswordState.Incorrect:
                        MaximumLength = Resources.Incorrect.Length + 1;
                        Display = Resources.Incorrect;
                        IsEnabled = true;
                        break;
                }
                // Set raises the State notification only when the value differs. The side effects
                // above run even when the state is unchanged.
                Set(ref state, value);
            }
        }

        public string? Name { get; set; }
        public string? Display
        {
            get
            {
                return display;
            }
            set
            {
                Set(ref display, value);

                // Saved follows Display only while IsEnabled is true at the moment of assignment.
                if (IsEnabled)
                {
                    Saved = value;
                }
            }
        }

        public string? Saved { get; set; }
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                Set(ref isEnabled, value);
            }
        }
        public int MaximumLength { get; private set; }

        public bool Required
        {
            get => required;
            set
            {
                required = value;
                // Needed is a plain auto-property, so changing this marker raises no property
                // notification.
                Needed = required ? "●" : " ";
            }
        }

        public string? Needed { get; private set; }

        /// <summary>
        /// Each command is created on first read and then cached in its backing field.
        /// </summary>
        public ICommand TextGotFocus => textGotFocus ?? (textGotFocus = new RelayCommand<PasswordEntryModel>(OnTextGotFocus));

        public ICommand TextValidateCommand => textValidateCommand ?? (textValidateCommand = new RelayCommand<PasswordEntryModel>(OnTextValidateCommand));

        private void Initialize()
        {
            State = PasswordState.Default;
            Name = Resources.Password;
            Saved = string.Empty;
        }

        private void OnTextGotFocus(PasswordEntryModel model)
        {
            // The command parameter is cleared, not necessarily this instance. A disabled entry
            // keeps its message.
            if (model.IsEnabled)
            {
                model.Saved = string.Empty;
                model.Display = string.Empty;
            }
        }

        private void OnTextValidateCommand(PasswordEntryModel model)
        {
            // The model parameter is ignored, and subscribers receive this instance as the sender.
            TextChangedEventHandler?.Invoke(this, new EventArgs());
        }
    }
}
