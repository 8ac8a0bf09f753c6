using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// Conversions of engine timestamps (Unix seconds) and a collection check, written from their callers.
    /// </summary>
    public static class TimestampExtensions
    {
        public static long ToUnixTimeMilliseconds(this uint timestamp)
        {
            return timestamp * 1000L;
        }

        public static string ToTimestampWithUnits(this uint timestamp)
        {
            return timestamp + " s";
        }

        public static bool IsNullOrEmpty<T>(this ICollection<T> items)
        {
            return items == null || items.Count == 0;
        }
    }
}
