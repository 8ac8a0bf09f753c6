/*
 * Three playback states: stopped, playing or paused.
 */
namespace Dorvodor.IQ.Snapshot
{
    public enum SnapshotPlayerState
    {
        Stopped,
        Playing,
        Paused
    }
}
