/*
 * Test commands for the high-pressure fuel test; the members take the values 100, 101 and 102.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{	
    public enum HighPressureFuelSystemTestCommand
    {
        InitiateTest = 100,
        StopEngine,
        AbortTest
    }
}
