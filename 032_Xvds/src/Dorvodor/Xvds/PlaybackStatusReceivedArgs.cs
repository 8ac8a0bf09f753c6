/*
 * Sender-and-args handler delegate for PlaybackStatusReceivedEventArgs notifications.
 */
namespace Dorvodor.Xvds
{
    public delegate void PlaybackStatusReceivedEventHandler(object sender, PlaybackStatusReceivedEventArgs e);
}
