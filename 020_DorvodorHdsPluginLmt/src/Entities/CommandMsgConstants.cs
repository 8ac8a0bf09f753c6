/*
 * Host message numbers as the short constants the self-test screen switches on and replies with.
 */
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public static class CommandMsgConstants
    {
        public const short cmd_none = 0;
        public const short cmd_StartSpecialTest = (short)TestCommand.StartTest;
        public const short cmd_UpdateSuccess = (short)TestCommand.UpdateSuccess;
        public const short cmd_UpdateFail = (short)TestCommand.UpdateFailure;
    }
}
