/*
 * Sender-and-args handler delegate for PowerNotificationReceivedEventArgs notifications.
 */
namespace Dorvodor.Xvds
{
    public delegate void PowerNotificationReceivedEventHandler(object sender, PowerNotificationReceivedEventArgs e);
}
