namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// An enum to distinguish between different types of file sources, e.g Full Report, Recording etc.s
    /// </summary>
    public enum FileSource
    {
        /// <summary>
        /// StopRecording is the default value (0), so an unset FileSource reads as a stop
        /// recording.
        /// </summary>
        StopRecording,
        FullReport,
        TestResult,
    }
}
