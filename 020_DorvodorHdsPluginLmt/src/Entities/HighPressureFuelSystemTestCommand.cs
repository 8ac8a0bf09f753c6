/*
 * Defines three explicitly numbered commands, 100 to 102, for the high-pressure fuel system test.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum HighPressureFuelSystemTestCommand
    {
        InitiateTest = 100,
        StopEngine = 101,
        AbortTest = 102
    }
}
