/*
 * Handler signature for the RecordingStarted event of SnapshotRecorder.
 */
namespace Dorvodor.IQ.Snapshot
{
    public delegate void SnapshotRecordingStartedEventHandler(object sender, SnapshotRecordingStartedEventArgs e);
}
