/*
 * The message codes the procedural test reads and the start-button label ids of the set-label
 * message, by the numbers the other procedural tests give them.
 */
namespace Dorvodor.Hds.Plugin.RenroZa
{
    public enum Message
    {
        SetStatusText = 103,
        SetStartupEnabled = 107,
        SetQuitEnabled = 108,
        StartTimerMessage = 115,
        StartSpecialTest = 201,
        UpdateSuccess = 206,
        SetLabelCommand = 208,
        UpdateFailure = 217
    }

    public enum ButtonLabel
    {
        Start = 0,
        Abort = 2,
        Continue = 3,
        Stop = 4
    }
}
