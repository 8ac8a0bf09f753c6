/*
 * Maps each test result state to a fixed numeric code, with -1 meaning not started.
 */
namespace Dorvodor.Hds.Plugin.Generic
{
    public enum BelviriaTestResults
    {
        TestNotStarted = -1,
        TestSuccessful = 0,
        TestInProgress = 3,
        TestFailed = 10,
        TestCompleteAllowRestart = 16
    }
}
