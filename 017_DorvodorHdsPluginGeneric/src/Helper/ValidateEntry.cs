using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Generic.Properties;
using System;

namespace Dorvodor.Hds.Plugin.Generic.Helper
{
    /// <summary>
    /// Validates a text entry and shows a dialog message for the first check that fails.
    /// </summary>
    public static class ValidateEntry
    {

        /// <summary>
        /// Determines is an entry, typically from a text box, is within 
        /// a range of minimum and maximum values
        /// </summary>
        /// <param name="entry">The value to use for validation</param>
        /// <param name="minimum">The minimum the entry is allowed to be</param>
        /// <param name="maximum">The maximum the entry is allowed to be</param>
        /// <returns>True if the entry is within range, false otherwise</returns>
        public static bool ValiateAgainstMinMax(string entry, string minimum,
            string maximum)
        {
            double currentValue;
            double minimumValue;
            double maximumValue;

            // Empty input gets its own message before the numeric check.
            if (String.IsNullOrWhiteSpace(entry))
            {
                var dialogInfo = new DialogMessage(Resources.PleaseEnterValue, null);
                Messenger.Default.Send(dialogInfo);
                return false;
            }

            // Parses with the current culture.
            if (!double.TryParse(entry, out currentValue))
            {
                var dialogInfo = new DialogMessage(Resources.EnteredValueNotNumber, null);
                Messenger.Default.Send(dialogInfo);
                return false;
            }

            // If either bound fails to parse, the range is not enforced and any number is
            // accepted.
            if (double.TryParse(minimum, out minimumValue)
                && double.TryParse(maximum, out maximumValue))
            {
                // Bounds are inclusive.
                if (currentValue < minimumValue || currentValue > maximumValue)
                {
                    var dialogInfo =
                        new DialogMessage(Resources.EnteredValueOutOfLimits, null);
                    Messenger.Default.Send(dialogInfo);
                    return false;
                }
            }

            return true;
        }
    }
}
