using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// Conversions of the vehicle history lists.
    /// </summary>
    internal static class VehicleHistoryExtensions
    {
        /// <summary>
        /// Null for null, blank or "null" text, else the text trimmed.
        /// </summary>
        public static string FormatNullableString(this string value) =>
            string.IsNullOrWhiteSpace(value) || value.Trim().Equals("null", StringComparison.OrdinalIgnoreCase) ? null : value.Trim();

        public static DateTime? NullableDateTimeUtcFromString(this string value) =>
            DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : (DateTime?)null;

        public static T MaxBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key) => items.OrderByDescending(key).FirstOrDefault();

        public static T MinBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key) => items.OrderBy(key).FirstOrDefault();
    }
}
