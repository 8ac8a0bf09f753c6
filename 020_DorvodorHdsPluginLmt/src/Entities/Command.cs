/*
 * Message ids of the enumerated test screens (as the older plugin's enumerated test numbers them).
 */
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum Command
    {
        Start = (int)TestCommand.StartTest,
        SendMessageError = (int)TestCommand.SendMessageError,
        PassReturn = (int)TestCommand.UpdateSuccess,
        EngineFault = (int)TestCommand.SetLabel,
        Negative = (int)TestCommand.UpdateFailure,
        Datapoint = 300,
    }
}
