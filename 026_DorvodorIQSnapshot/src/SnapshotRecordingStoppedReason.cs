/*
 * Why a recording ended: by the user, on an IOException, or at the length or size limit.
 */
namespace Dorvodor.IQ.Snapshot
{
    public enum SnapshotRecordingStoppedReason
    {
        User = 0,
        ReachedAvailableDiskSpace = 1,
        ReachedMaximumRecordingLength = 2,
        ReachedMaximumRecordingSize = 3
    }
}
