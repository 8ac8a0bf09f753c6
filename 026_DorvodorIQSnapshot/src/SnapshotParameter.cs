using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains a value of a <see cref="SnapshotParameterDetail"/> at a given snapshot relative recording timestamp during playback.
    /// </summary>
    public class SnapshotParameter : ISnapshotData
    {
        /// <summary>
        /// Instantiate a SnapshotParameter to be used by SnapshotPlayer and SnapshotWriter
        /// </summary>
        /// <param name="parameterDetail">Parameter detail that this instance is representing</param>
        /// <param name="timestamp">Relative recording time since the desired parameter was captured</param>
        public SnapshotParameter(SnapshotParameterDetail parameterDetail, int timestamp)
        {
            if (parameterDetail == null)
            {
                throw new ArgumentNullException("parameterDetail");
            }

            this.ParameterDetail = parameterDetail;
            this.Timestamp = timestamp;
        }

        /// <summary>
        /// The English value when the <see cref="SnapshotReader"/> processed the snapshot file.
        /// </summary>
        public string EnglishValue { get; set; }

        /// <summary>
        /// The Metric value when the <see cref="SnapshotReader"/> processed the snapshot file.
        /// </summary>
        public string MetricValue { get; set; }

        /// <summary>
        /// The parameter info for <see cref="EnglishValue"/> and <see cref="MetricValue"/>.
        /// </summary>
        public SnapshotParameterDetail ParameterDetail { get; private set; }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object</returns>
        public override string ToString()
        {
            return string.Format("Timestamp={0}, Description={1}, English Value={2}, Metric Value={3}", this.Timestamp, this.ParameterDetail.Description, this.EnglishValue, this.MetricValue);
        }
        
        /// <summary>
        /// String description of this <see cref="SnapshotParameter"/>'s parameter detail.
        /// </summary>
        public string Description
        {
            get
            {
                return this.ParameterDetail.Description;
            }
        }

        /// <summary>
        /// The relative recording time that this <see cref="SnapshotParameter"/> was read in the snapshot.
        /// </summary>
        public int Timestamp { get; private set; }

        /// <summary>
        /// Position of the parameter's <see cref="SnapshotModule"/> among the recording's modules, as text.
        /// </summary>
        public string UnitAddress { get; set; }

        /// <summary>
        /// Id of the parameter within its module.
        /// </summary>
        public int ParameterNumber
        {
            get { return this.ParameterDetail.Id; }
        }

        /// <summary>
        /// Name of the parameter's <see cref="SnapshotModule"/>.
        /// </summary>
        public string UnitDescription
        {
            get { return this.ParameterDetail.Module.Name; }
        }

        /// <summary>
        /// The parameter's description, as listed beside faults.
        /// </summary>
        public string FaultDescription
        {
            get { return this.ParameterDetail.Description; }
        }

        /// <summary>
        /// The parameter's detail, which gives its kind and units.
        /// </summary>
        public SnapshotParameterDetail ParameterType
        {
            get { return this.ParameterDetail; }
        }

        /// <summary>
        /// The recorded (English) value.
        /// </summary>
        public string DatapointValue
        {
            get { return this.EnglishValue; }
        }
    }
}
