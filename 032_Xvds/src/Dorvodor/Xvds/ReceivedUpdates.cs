namespace Dorvodor.Xvds
{
    /// <summary>
    /// The state a datapoint callback writes, as the client hands it on.
    /// </summary>
    public partial class XvdsDatapoint
    {
        internal uint EpochTime
        {
            get { return this.timestamp; }
            set { this.timestamp = value; }
        }

        internal NotificationType ReasonCode
        {
            get { return this.valueType; }
            set { this.valueType = value; }
        }

        internal string RawData
        {
            get { return this.rawValue; }
            set { this.RawValue = value; }
        }

        internal string EnglishData
        {
            get { return this.englishValue; }
            set { this.EnglishValue = value; }
        }

        internal string MetricData
        {
            get { return this.metricValue; }
            set { this.MetricValue = value; }
        }

        internal string AlternateData
        {
            get { return this.alternateValue; }
            set { this.AlternateValue = value; }
        }

        internal DatapointReceivedEventArgs toDatapointReceivedEventArgs()
        {
            return new DatapointReceivedEventArgs(this);
        }

        internal void LogPayload(IDeviceApi api)
        {
            Log.LogDatapoint(this, api);
        }
    }

    /// <summary>
    /// The state a fault code callback writes: the payload, what it changed, and the notes the
    /// client makes of it in the engine's log.
    /// </summary>
    public partial class XvdsFaultCode
    {
        internal bool DescriptionUpdated { get; private set; }

        internal bool TitleUpdated { get; private set; }

        internal bool OccurrenceCountUpdated { get; private set; }

        /// <summary>
        /// Setting the payload reads the code's definition and attributes again from the engine.
        /// </summary>
        internal byte[] RawData
        {
            get
            {
                return this.faultData;
            }
            set
            {
                string oldDescription = this.description;
                string oldTitle = this.idNumber.Value;
                string oldOccurrences = this.occurrences.Value;

                this.faultData = value;
                if (this.faultIndex < 0)
                {
                    GetIndexInformation();
                }

                if (this.isDefined)
                {
                    GetBasicInformation();
                    UpdateAttributes();
                }
                else
                {
                    UpdateAttributesUndefined();
                }

                this.DescriptionUpdated = this.description != oldDescription;
                this.TitleUpdated = this.idNumber.Value != oldTitle;
                this.OccurrenceCountUpdated = this.occurrences.Value != oldOccurrences;
            }
        }

        internal void onFaultCodeReceived() => Note("received");

        internal void onFaultCodeActive() => Note("active");

        internal void onFaultCodeUpdated() => Note("updated");

        internal void onFaultCodeCleared() => Note("cleared");

        internal void onFaultCodeDescriptionUpdated() => Note("description updated");

        internal FaultCodeReceivedEventArgs toFaultCodeReceivedEventArgs()
        {
            return new FaultCodeReceivedEventArgs(this);
        }

        internal void LogPayload()
        {
            Log.LogFaultCode(this);
        }

        private void Note(string what)
        {
            this.xvdsApi.WI_WriteMsgToLog(System.Threading.Thread.CurrentThread.ManagedThreadId, LogSeverity.LogTrace, LogEntryOptions.UseTimestamp, LogAuthor.HDS,
                string.Format("Fault code {0} (group {1}, key {2}) {3}", this.faultId, this.groupId, this.key, what));
        }
    }
}
