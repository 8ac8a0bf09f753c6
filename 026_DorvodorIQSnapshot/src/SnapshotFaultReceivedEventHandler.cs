/*
 * Handler signature that takes a sender and SnapshotFaultReceivedEventArgs.
 */
namespace Dorvodor.IQ.Snapshot
{
    public delegate void SnapshotFaultReceivedEventHandler(object sender, SnapshotFaultReceivedEventArgs e);
}
