using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains data specific to <see cref="SnapshotFaultReceivedEventHandler"/> events.
    /// </summary>
    public class SnapshotFaultReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiate a <see cref="SnapshotFaultReceivedEventArgs"/> containing information pretinent to a Snapshot fault being played back.
        /// </summary>
        /// <param name="fault"><see cref="SnapshotFault"/> object that was received while playing back a Snapshot recording</param>
        public SnapshotFaultReceivedEventArgs(SnapshotFault fault)
        {
            this.Fault = fault;
        }

        /// <summary>
        /// Snapshot <see cref="SnapshotFault"/> object that was received while playing back a Snapshot recording
        /// </summary>
        public SnapshotFault Fault { get; private set; }
    }
}
