/*
 * Message numbers the visual DPF regeneration screen switches on and replies with.
 */
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum MessageType
    {
        MessageResponse = 0,
        StartSpecialTestCommand = (int)TestCommand.StartTest,
        SendMessageError = (int)TestCommand.SendMessageError,
        UpdateSuccessMessage = (int)TestCommand.UpdateSuccess,
        StatusMessage = (int)TestCommand.MessageDraw,
        SetLabelCommand = (int)TestCommand.SetLabel,
        UpdateFailureMessage = (int)TestCommand.UpdateFailure,
    }
}
