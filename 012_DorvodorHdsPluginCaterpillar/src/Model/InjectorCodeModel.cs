/*
 * Holds one editable row of the injector code grid: its index, datapoint ID, description and a
 * four-digit code value. Every value written to DecimalValue first passes through Preprocess.
 * Preprocess strips leading zeros and rejects non-numeric or over-long input through an MVVM Light
 * dialog message. It keeps the last accepted value, without leading zeros, in previousValue and
 * pads the stored value back to four digits. Changed turns true the first time an accepted value
 * differs from an earlier one, and nothing in this class sets it back to false.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Caterpillar.Properties;
using System.Windows;


namespace Dorvodor.Hds.Plugin.Caterpillar.Model
{
    /// <summary>
    /// Injector code model for the extended inejector code datagrid
    /// </summary>
    public class InjectorCodeModel : ObservableObject
    {
        #region <<< Fields >>>

        /// <summary>
        /// Line index
        /// </summary>
        private int index;

        /// <summary>
        /// Datapoint ID
        /// </summary>
        private uint id;

        /// <summary>
        /// Description
        /// </summary>
        private string description;

        /// <summary>
        /// Decimal value
        /// </summary>
        private string decimalValue;

        /// <summary>
        /// Previous value
        /// </summary>
        private string previousValue;

        /// <summary>
        /// Determines if the row was changed or not
        /// </summary>
        private bool changed;

        #endregion

        #region <<< Constructor >>>

        /// <summary>
        /// Constructor for injector code model
        /// </summary>
        public InjectorCodeModel()
        {
        }
        #endregion

        #region <<< Public properties >>>

        /// <summary>
        /// Property to get/set index of the datagrid line
        /// </summary>
        public int Index
        {
            get { return this.index; }

            set
            {
                // MVVM Light's Set raises PropertyChanged only when the value changes; the other
                // properties follow the same pattern.
                Set<int>("Index", ref this.index, value);
            }
        }

        /// <summary>
        /// Property to get/set VDS ID of the datapoint
        /// </summary>
        public uint Id
        {
            get { return this.id; }

            set
            {
                Set<uint>("Id", ref this.id, value);
            }
        }

        /// <summary>
        /// Property to get/set changed boolean
        /// </summary>
        public bool Changed
        {
            get { return this.changed; }

            set
            {
                Set<bool>("Changed", ref this.changed, value);
            }
        }

        /// <summary>
        /// Property to get/set description
        /// </summary>
        public string Description
        {
            get { return this.description; }

            set
            {
                Set<string>("Description", ref this.description, value);
            }
        }

        /// <summary>
        /// Property to get/set decimal value
        /// </summary>
        public string DecimalValue
        {
            get { return this.decimalValue; }

            set
            {
                // Preprocess may replace the value before it is stored, so the stored text can
                // differ from what the user typed.
                Preprocess(ref value);
                Set<string>("DecimalValue", ref this.decimalValue, value);
            }
        }

        /// <summary>
        /// Property to get/overwrite previous value
        /// </summary>
        public string PreviousValue
        {
            get { return this.previousValue; }
            // The setter raises PropertyChanged, whereas Preprocess writes the field directly and
            // raises nothing for it.
            set { Set<string>("PreviousValue", ref this.previousValue, value); }
        }
        #endregion

        #region <<< Private methods >>>

        /// <summary>
        /// Preprocess value
        /// </summary>
        /// <param name="value">Value to preprocess</param>
        private void Preprocess(ref string value)
        {
            // Trim leading zero
            value = value.TrimStart('0');

            // Check if it is supported numeric type
            if ((!string.IsNullOrEmpty(value)) 
                && (!decimal.TryParse(value, out decimal decimalValue)))
            {
                // Any text decimal.TryParse accepts passes this check, such as "1.5". An all-zero
                // entry like "0000" trims to empty, skips the check and later becomes "0000"
                // again. The dialog carries no callback; a view must register for DialogMessage to
                // show it.
                Messenger.Default.Send(new DialogMessage(
                    Description + ": " + Resources.EnterOnlyNumeric,
                    null)
                {
                    Icon = MessageBoxImage.Error,
                    Caption = Resources.Error
                });

                // A rejected entry reverts to the last accepted value, padded. For example, with
                // previous "45", "abc" becomes "0045".
                value = (this.previousValue ?? string.Empty).PadLeft(4, '0');
            }
            else
            {
                // Check if the size is correct
                if (value.Length > 4)
                {
                    // The length is counted after trimming, so "00123" passes as "123", while
                    // "12345" is rejected.
                    Messenger.Default.Send(new DialogMessage(
                        string.Format(Resources.OnlyFourDigitsAllowded, Description),
                        null)
                    {
                        Icon = MessageBoxImage.Error,
                        Caption = Resources.Error
                    });

                    // The over-long entry reverts to the last accepted value, padded to four
                    // digits.
                    value = this.previousValue ?? string.Empty;
                    value = value.PadLeft(4, '0');
                }
                else
                {
                    // Mark changed if old value is not the same as new value and assign old value
                    if (string.IsNullOrEmpty(this.previousValue))
                    {
                        // The first accepted value sets the baseline without marking the row
                        // changed. For example, "0123" stores previousValue "123" and DecimalValue
                        // "0123".
                        if (value.Length <= 4)
                        {
                            this.previousValue = value;
                            value = value.PadLeft(4, '0');
                        }
                    }
                    else
                    {
                        // A later, different value marks the row changed. For example, with
                        // previous "123", entering "45" stores "0045" and sets Changed.
                        if (value != this.previousValue)
                        {
                            if (value.Length <= 4)
                            {
                                Changed = true;
                                this.previousValue = value;
                                value = value.PadLeft(4, '0');
                            }
                        }
                        else
                        {
                            value = value.PadLeft(4, '0');
                        }
                    }
                }
            }
        }
        #endregion
    }
}
