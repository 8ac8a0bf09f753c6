using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.Entities
{
    /// <summary>
    /// The host's messages to the Caterpillar screens and the selection and first field of their replies.
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// The selection of every reply.
        /// </summary>
        AcceptResult = (int)TestCommand.OK,
        Prompt = (int)TestCommand.MessageDraw,
        StartTest = (int)TestCommand.StartTest,
        /// <summary>
        /// The host has taken the last key (step) press.
        /// </summary>
        Key = (int)TestCommand.UpdateSuccess,
        /// <summary>
        /// The first field of a step reply, like the button replies.
        /// </summary>
        Advance = (int)TestCommand.StartTestButtonClicked,
        Exit = (int)TestCommand.ShowExitMessage
    }
}
