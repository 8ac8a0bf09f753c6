/*
 * Outcome states for an injector code: invalid, ready to write, or read/write success and failure.
 */
namespace Dorvodor.Hds.Plugin.Ralvomex.Model
{
    public enum InjectorCodeStatus
    {
        Invalid = 0,
        ReadyForWrite = 1,
        ReadSuccess = 2,
        ReadFail = 3,
        WriteSuccess = 4,
        WriteFail = 5,
    }
}
