/*
 * Playback commands use single-bit values from 2 to 1024. SnapshotType takes the next bits, 2048
 * and 4096.
 */
namespace Dorvodor.Xvds
{
    public enum SnapshotCommand
    {
        NoData = 2,
        Play = 4,
        Pause = 8,
        Step = 16,
        Rewind = 32,
        Stop = 64,
        Close = 128,
        TotalPlaybackTime = 256,
        FirstOccurrence = 512,
        LatestOccurrence = 1024
    }
}
