/*
 * Two snapshot kinds, using bit values 2048 and 4096.
 */
namespace Dorvodor.Xvds
{
    public enum SnapshotType
    {
        Capture = 2048,
        Recording = 4096
    }
}
