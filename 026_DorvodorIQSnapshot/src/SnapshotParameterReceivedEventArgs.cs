using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains data specific to <see cref="SnapshotParameterReceivedEventHandler"/> events.
    /// </summary>
    public class SnapshotParameterReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiate a <see cref="SnapshotParameterReceivedEventArgs"/> containing information pretinent to a Snapshot parameter being played back.
        /// </summary>
        /// <param name="parameter"><see cref="SnapshotParameter"/> object that was received while playing back a Snapshot recording</param>
        public SnapshotParameterReceivedEventArgs(SnapshotParameter parameter)
        {
            this.Parameter = parameter;
        }

        /// <summary>
        /// Snapshot <see cref="SnapshotParameter"/> object that was received while playing back a Snapshot recording
        /// </summary>
        public SnapshotParameter Parameter { get; private set; }
    }
}
