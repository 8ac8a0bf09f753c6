using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// Conversions of engine timestamps (milliseconds) and a collection check, written from their callers.
    /// </summary>
    public static class TimestampExtensions
    {
        public static long ToUnixTimeMilliseconds(this uint timestamp)
        {
            return timestamp;
        }

        public static string ToTimestampWithUnits(this uint timestamp)
        {
            return timestamp + " ms";
        }

        public static bool IsNullOrEmpty<T>(this ICollection<T> items)
        {
            return items == null || items.Count == 0;
        }
    }
}
