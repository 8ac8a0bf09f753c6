namespace Dorvodor.Hds.Plugin.Torlalor.Model
{
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Common.Models;

    /// <summary>
    /// Rows for one engine abuse record: a time and a threshold for each severity level.
    /// </summary>
    public class EngineAbuseRecordModel : ObservableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineAbuseRecordModel"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        public EngineAbuseRecordModel(string header)
        {
            Header = header;

            // Only the level 1 and 2 values are created here; the level 3 values stay null until
            // they are assigned.
            Severity1Time = new DatapointModel();
            Severity1Threshold = new DatapointModel();
            Severity2Time = new DatapointModel();
            Severity2Threshold = new DatapointModel();
        }

        /// <summary>
        /// Gets the record header.
        /// </summary>
        public string Header { get; private set; }

        /// <summary>
        /// Gets or sets the severity level 1 time.
        /// </summary>
        public DatapointModel Severity1Time { get; set; }

        /// <summary>
        /// Gets or sets the severity level 1 threshold.
        /// </summary>
        public DatapointModel Severity1Threshold { get; set; }

        /// <summary>
        /// Gets or sets the severity level 2 time.
        /// </summary>
        public DatapointModel Severity2Time { get; set; }

        /// <summary>
        /// Gets or sets the severity level 2 threshold.
        /// </summary>
        public DatapointModel Severity2Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the severity 2 threshold should show or not.
        /// </summary>
        public bool Severity2ThresholdAvailable { get; set; }

        /// <summary>
        /// Gets or sets the severity level 3 time.
        /// </summary>
        public DatapointModel Severity3Time { get; set; }

        /// <summary>
        /// Gets a value indicating whether the comparator symbol should show or not.
        /// </summary>
        public bool ShowComparator => ThresholdComparator != 0;

        /// <summary>
        /// Gets or sets the threshold comparator.
        /// </summary>
        public char ThresholdComparator { get; set; }

        /// <summary>
        /// Gets or sets the severity level 3 threshold.
        /// </summary>
        public DatapointModel Severity3Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the severity 3 threshold should show or not.
        /// </summary>
        public bool Severity3ThresholdAvailable { get; set; }

        /// <summary>
        /// Gets or sets the severity units.
        /// </summary>
        public string SeverityUnits { get; set; }
    }
}
