/*
 * Kinds of data lines; SnapshotWriter writes the integer value as each data line's second field.
 */
namespace Dorvodor.IQ.Snapshot
{
    public enum SnapshotDataType
    {
        NumericParameter = 0,
        EnumeratedParameter = 1,
        Fault = 2,
        Bookmark = 3
    }
}
