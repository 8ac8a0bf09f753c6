/*
 * Carries why a recording stopped; the parameterless constructor leaves Reason at its default
 * value 0, which is User.
 */
namespace Dorvodor.IQ.Snapshot
{
    public class SnapshotRecordingStoppedEventArgs
    {
        private SnapshotRecordingStoppedReason reason;
        public SnapshotRecordingStoppedEventArgs()
        {
        }
        public SnapshotRecordingStoppedEventArgs(SnapshotRecordingStoppedReason reason)
        {
            this.reason = reason;
        }
        public SnapshotRecordingStoppedReason Reason { get { return this.reason; } }
    }
}
