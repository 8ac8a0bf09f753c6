/*
 * Carries why a recording started; the parameterless constructor leaves Reason at its default
 * value 0, which is User.
 */
namespace Dorvodor.IQ.Snapshot
{
    public class SnapshotRecordingStartedEventArgs
    {
        private SnapshotRecordingStartedReason reason;
        public SnapshotRecordingStartedEventArgs()
        {
        }
        public SnapshotRecordingStartedEventArgs(SnapshotRecordingStartedReason reason)
        {
            this.reason = reason;
        }
        public SnapshotRecordingStartedReason Reason { get { return this.reason; } }
    }
}
