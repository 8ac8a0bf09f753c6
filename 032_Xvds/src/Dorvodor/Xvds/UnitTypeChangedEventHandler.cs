/*
 * Sender-and-args handler delegate for UnitTypeChangedEventArgs notifications.
 */
namespace Dorvodor.Xvds
{
    public delegate void UnitTypeChangedEventHandler(object sender, UnitTypeChangedEventArgs e);
}
