/*
 * Sender-and-args handler delegate for RecordingCompleteReceivedEventArgs notifications.
 */
namespace Dorvodor.Xvds
{
    public delegate void RecordingCompleteReceivedEventHandler(object sender, RecordingCompleteReceivedEventArgs e);
}
