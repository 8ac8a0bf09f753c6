using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Ralvomex
{
    /// <summary>
    /// The first field of the host's special-test messages, as the Ralvomex screens name them.
    /// </summary>
    public enum MessageType
    {
        mtSpecialTest = (int)TestCommand.StartTest,
        mtSpecialTestSuccess = (int)TestCommand.UpdateSuccess,
        mtSpecialTestFail = (int)TestCommand.UpdateFailure,
        mtSpecialTestCommand = (int)TestCommand.SetLabel,
        mtSpecialTestProgress = (int)TestCommand.ProgressText
    }
}
