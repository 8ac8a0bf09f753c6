/*
 * Holds TimeSpan format templates for recording durations, for minutes-and-seconds and
 * hours-minutes-seconds forms.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public class RecordingDurationConverter
    {
        /// <summary>
        /// The colon is escaped because TimeSpan custom formats treat an unescaped ':' as invalid;
        /// this yields mm\:ss.
        /// </summary>
        private const string MinuteFormatTemplate = "mm" + @"\:" + "ss";
        private const string HourFormatTemplate = "hh" + @"\:" + "mm" + @"\:" + "ss";
        private static readonly string[] PossibleFormatsOfDuration;
        private static readonly List<TimeSpan> TimeSpans;
    }
}
