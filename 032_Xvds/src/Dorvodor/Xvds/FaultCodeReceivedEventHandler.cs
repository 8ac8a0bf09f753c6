/*
 * Standard sender-and-args event signature carrying a FaultCodeReceivedEventArgs.
 */
namespace Dorvodor.Xvds
{
    public delegate void FaultCodeReceivedEventHandler(object sender, FaultCodeReceivedEventArgs e);
}
