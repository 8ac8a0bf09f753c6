namespace Dorvodor.Xvds
{
    /// <summary>
    /// This class is used to configure Xvds Logging settings.
    /// </summary>
    public class LogSettings
    {
        /// <summary>
        /// The settings the client and the .tab validation logs share.
        /// </summary>
        public static LogSettings Instance { get; } = new LogSettings();

        /// <summary>
        /// When true, each received datapoint is written to its module's .tab log.
        /// </summary>
        public bool LogDatapointPayload { get; set; }

        /// <summary>
        /// When true, each received fault code is written to its module's .tab log.
        /// </summary>
        public bool LogFaultCodePayload { get; set; }

        /// <summary>
        /// Creates a new instance of the LogSettings class.
        /// </summary>
        public LogSettings()
        {
            // Defaults to 200, compared against the file length in bytes, so a log file is started
            // over once it grows past 200 bytes.
            maxLogFileSize = 200;
        }
        private bool logCalibrations;
        /// <summary>
        /// Defaults to false.  When set to true, all calibrations from a read file will be written to the xvdsCalibrations.tab (tab separated) file in LogPath.
        /// </summary>
        public bool LogCalibrations
        {
            get
            { return logCalibrations; }
            set
            { logCalibrations = value; }
        }

        private bool logDatapoints;
        /// <summary>
        /// Defaults to false.  When set to true, all datapoints from a read file will be written to the xvdsDatapoints.tab (tab separated) file in LogPath.
        /// </summary>
        public bool LogDatapoints
        {
            get
            { return logDatapoints; }
            set
            { logDatapoints = value; }
        }

        private bool logFaultCodes;
        /// <summary>
        /// Defaults to false.  When set to true, all faultcodes from a read file will be written to the xvdsFaultCodes.tab (tab separated) file in LogPath.
        /// </summary>
        public bool LogFaultCodes
        {
            get
            { return logFaultCodes; }
            set
            { logFaultCodes = value; }
        }

        /// <summary>
        /// Holds the byte limit used when deciding whether an existing log file is deleted before
        /// the next line is appended.
        /// </summary>
        private int maxLogFileSize;
        /// <summary>
        /// Size limit in bytes for each log file. A file longer than this is deleted before the
        /// next write, so the file holds the header plus roughly one limit's worth of lines.
        /// </summary>
        public int MaxLogFileSize
        {
            get
            { return maxLogFileSize; }
            set
            { maxLogFileSize = value; }
        }

        /// <summary>
        /// Null until set, because the constructor does not assign it.
        /// </summary>
        private string logPath;
        /// <summary>
        /// Defaults to empty string.  When set to an existing folder, all calibrations, datapoints and/or faultcodes are logged when LogCalibrations, LogDatapoints and/or LogFaultCodes is set to true for that particular file. 
        /// </summary>
        public string LogPath
        {
            get
            { return logPath; }
            set
            { logPath = value; }
        }
    }
}
