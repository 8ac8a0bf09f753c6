namespace Dorvodor.Hds.Plugin.Ddec.Entities
{
    /// <summary>
    /// The first field of the host's messages to the Ddec screens and of their start reply.
    /// </summary>
    public enum TestCommand
    {
        /// <summary>
        /// The start reply, as the analog and digital tests write it ("1§...").
        /// </summary>
        Start = 1,
        MessageBox = (int)Common.Entities.TestCommand.MessageDraw,
        SetCategory = (int)Common.Entities.TestCommand.StartTest,
        TestComplete = (int)Common.Entities.TestCommand.UpdateSuccess
    }
}
