/*
 * Callback that receives the int session whose recording completed.
 */
namespace Dorvodor.Xvds
{
    public delegate void RecordingCompleteCallback(int Session);
}
