/*
 * Handler signature that takes a sender and SnapshotParameterReceivedEventArgs.
 */
namespace Dorvodor.IQ.Snapshot
{
    public delegate void SnapshotParameterReceivedEventHandler(object sender, SnapshotParameterReceivedEventArgs e);
}
