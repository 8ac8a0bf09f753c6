/*
 * A User start writes a file; a PreTrigger start only buffers parameters in memory.
 */
namespace Dorvodor.IQ.Snapshot
{
    public enum SnapshotRecordingStartedReason
    {
        User = 0,
        PreTrigger = 1
    }
}
