/*
 * Handler signature that takes a sender and SnapshotBookmarkReceivedEventArgs.
 */
namespace Dorvodor.IQ.Snapshot
{
    public delegate void SnapshotBookmarkReceivedEventHandler(object sender, SnapshotBookmarkReceivedEventArgs e);
}
