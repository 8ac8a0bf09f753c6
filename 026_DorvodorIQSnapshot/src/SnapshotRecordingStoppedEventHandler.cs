/*
 * Handler signature shared by SnapshotRecorder's RecordingStopping and RecordingStopped events.
 */
namespace Dorvodor.IQ.Snapshot
{
    public delegate void SnapshotRecordingStoppedEventHandler(object sender, SnapshotRecordingStoppedEventArgs e);
}
