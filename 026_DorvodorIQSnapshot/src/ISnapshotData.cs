/*
 * Contract exposing a read-only text description and an integer timestamp.
 */
namespace Dorvodor.IQ.Snapshot
{
    public interface ISnapshotData
    {
        string Description { get; }
        int Timestamp { get; }
    }
}
