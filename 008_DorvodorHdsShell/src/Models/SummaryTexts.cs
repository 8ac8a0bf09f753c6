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
        // The diagnostic report's section names, filter texts, and its parameter and data source names (as in its .rdlc layouts).
        public const string Active = "Active";
        public const string Inactive = "Inactive";
        public const string Calibration = "Calibration";
        public const string None = "None";
        public const string Fault = "Fault";
        public const string Live = "Live";
        public const string Trip = "Trip";
        public const string Data = "Data";
        public const string ReportFilterSource = "{0}, {1}, {2} {4}, {3} {4}";
        public const string TwoColumnLine = "{0}, {1}";
        public const int RemoveComma = 2;
        public const string AccumulatedDataLog = "Accumulated data log entries";
        public const string DateRange = "DateRange";
        public const string DataLogHighlight = "DataLogHighlight";
        public const string DisplayFilters = "DisplayFilters";
        public const string UnitNumber = "UnitNumber";
        public const string Vin = "Vin";
        public const string Make = "Make";
        public const string ModelYear = "ModelYear";
        public const string ReportFilterWhereUsed = "ReportFilterWhereUsed";
        public const string ReportFilterSql = "ReportFilterSql";
        public const string Modules = "Modules";
        public const string TripModules = "TripModules";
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
