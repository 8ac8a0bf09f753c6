/*
 * Holds the logging enums: author identifiers, per-entry flags, per-file flags and severities. The
 * two option enums are [Flags] with power-of-two values.
 */
namespace Dorvodor.Xvds
{
    using System;


    public enum LogAuthor
    {
        Unknown = 0,
        Gui = 19,
        HDS = 1048602,
        HeavyDutyApps = 1048623,
        LogAuthor_AppExts = 4132
    }

    [Flags]
    public enum LogEntryOptions
    {
        /// <summary>
        /// Flags combine by OR, for example Flush | UseTimestamp = 3.
        /// </summary>
        None = 0,
        Flush = 1,
        UseTimestamp = 2
    }

    [Flags]
    public enum LogFileOptions
    {
        None = 0,
        Override = 1,
        Direct = 2,
        CopyConsole = 4,
        StopAtMaxSize = 8,
        Binary = 16,
        FlushAfterWrite = 32,
        PurgeOldLogsOnStartup = 64,
        FixedSize = 128
    }

    public enum LogSeverity
    {
        /// <summary>
        /// Values rise from the fatal error at 1 to the deepest debug level at 9.
        /// </summary>
        Unknown = 0,
        ErrorFatal = 1,
        ErrorMajor = 2,
        ErrorWarning = 3,
        InfoMajor = 4,
        InfoStatus = 5,
        LogTrace = 6,
        LogDebug = 7,
        LogDebug2 = 8,
        LogDebug3 = 9
    }
}
