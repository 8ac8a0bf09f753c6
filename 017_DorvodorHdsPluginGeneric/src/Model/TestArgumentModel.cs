/*
 * Holds one user-entered test argument: its description, units, limits, required length and value,
 * plus flags for numeric, enumerated or string input. ValueOut turns an enumerated choice into its
 * position in Enumerations. UserEntryValid checks the value against the type flags, the limits and
 * the length. Setting Value posts a warning dialog through the MvvmLight messenger when the text
 * contains any of three test names.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Generic.Properties;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    [DebuggerDisplay("Value={Value}")]
    public class TestArgumentModel : ObservableObject
    {
        public TestArgumentModel()
        {
            Enumerations = new ObservableCollection<string>();
        }

        #region Public Properties

        public string? Description
        {
            get => description;
            set => Set(ref description, value);
        }
        public string? Units
        {
            get => units;
            set => Set(ref units, value);
        }
        public string? Minimum
        {
            get => minimum;
            set => Set(ref minimum, value);
        }
        public string? Maximum
        {
            get => maximum;
            set => Set(ref maximum, value);
        }
        /// <summary>
        /// This is the exact length required for string arguments. It is not a notifying property.
        /// </summary>
        public int Length { get; set; }
        public string? ValueOut
        {
            get
            {
                if (Enumerations.Count > 0)
                {
                    // An enumerated value goes out as its zero-based position, so the third entry
                    // gives "2". A value not in the list gives "-1".
                    return Enumerations.IndexOf(Value!).ToString();
                }
                return Value;
            }
        }
        public string? Value
        {
            get
            {
                return val;
            }
            set
            {
                // Configuration setting patch added to fix set command errors 
                //    for the correct test types. These tests have specific 
                //    warnings placed the on the screen prior to start, however,
                //    alerting the tech of the issue that the trim lines should 
                //    stay in the injectors during the service part of the tests.
                if (   value!.Contains(Resources.InjectorLeakTest) 
                    || value.Contains(Resources.AftDosingSystemTest) 
                    || value.Contains(Resources.DosingQuantityTest))
                {
                    // The value must not be null, because Contains is called on it directly. The
                    // dialog is sent on every matching set, even when the value is unchanged, and
                    // before the value is stored.
                    var msg = new DialogMessage(Resources.AftInjectorRemoveWarning, null)
                    {
                        Button = System.Windows.MessageBoxButton.OK,
                        Icon = System.Windows.MessageBoxImage.Warning,
                        Caption = Resources.Warning
                    };
                    Messenger.Default.Send(msg);
                }

                // other standard cases already are warned on the test question.
                Set(ref val, value);
            }
        }

        /// <summary>
        /// A non-empty list switches ValueOut to index output, whatever IsEnumerated says.
        /// </summary>
        public ObservableCollection<string> Enumerations { get; set; }
        public bool IsNumeric
        {
            get => isNumeric;
            set => Set(ref isNumeric, value);
        }
        public bool IsEnumerated
        {
            get => isEnum;
            set => Set(ref isEnum, value);
        }
        public bool IsString
        {
            get => isString;
            set => Set(ref isString, value);
        }
        public bool UserEntryValid
        {
            get
            {
                // A null value fails. A numeric value must parse and, when both limits parse, must
                // lie within them inclusively. A string value must match Length exactly. Any other
                // kind of value passes.
                if (Value == null)
                {
                    return false;
                }

                if (IsNumeric)
                {
                    // This float.TryParse overload uses the current culture, so the decimal
                    // separator follows the machine's settings.
                    if (!float.TryParse(Value, out var val))
                    {
                        return false;
                    }

                    // A limit is enforced only when both parse. For example, with Minimum "0" and
                    // Maximum "100", the value "100" passes and "100.5" fails. If Maximum is
                    // empty, any number passes.
                    if (float.TryParse(Minimum, out var fMin)
                        && float.TryParse(Maximum, out var fMax))
                    {
                        if (val < fMin || val > fMax)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                // Check for string length
                return !IsString || Value.Length == Length;
            }
        }
        #endregion // Public Properties

        #region Hidden Properties
        private string? description;
        private string? units;
        private string? minimum;
        private string? maximum;
        private string? val;
        private bool isNumeric;
        private bool isEnum;
        private bool isString;
        #endregion // Hidden Properties
    }
}
