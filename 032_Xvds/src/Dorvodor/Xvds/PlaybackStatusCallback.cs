/*
 * Callback that receives an int session and its int playback position.
 */
namespace Dorvodor.Xvds
{
    public delegate void PlaybackStatusCallback(int Session, int Position);
}
