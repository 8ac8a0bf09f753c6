namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Names of the identifiers the summary shows per module.
    /// </summary>
    public static class FormatCommonMessages
    {
        public const string SwId = "SW ID";
        public const string CalibrationId = "CALIBRATION ID";
        public const string Cvn = "CVN";
    }

    public static class EnvironmentalData
    {
        /// <summary>
        /// Name of the virtual calibration entry, which holds no module's calibration.
        /// </summary>
        public const string VIRTUALCAL = "VIRTUALCAL";
    }

    /// <summary>
    /// How the shell reaches the vehicle.
    /// </summary>
    public enum ConnectionMode
    {
        Rp1210,
        Playback
    }

    /// <summary>
    /// Makers of vehicle adapters the shell treats apart.
    /// </summary>
    public enum OemName
    {
        Other,
        Dalnemex
    }
}
