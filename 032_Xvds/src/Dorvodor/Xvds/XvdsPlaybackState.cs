/*
 * The playback states reported by IXvdsPlaybackSession.PlaybackState, from Loaded through
 * Unloaded.
 */
namespace Dorvodor.Xvds
{
    public enum XvdsPlaybackState
    {
        Loaded = 0,
        Playing = 1,
        Paused = 2,
        Stopped = 3,
        Unloaded = 4
    }
}
