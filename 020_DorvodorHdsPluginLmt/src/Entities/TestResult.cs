/*
 * Result codes of the Ford self-test in its update-success and update-failure messages.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum TestResult
    {
        TestSuccessful = 0,
        TestFailedFaults = 1,
        TestAborted = 2,
        TestInProgress = 3,
        ConditionsNotCorrect = 4,
        TestNotSupported = 5,
        FailureUnknownResult = 6,
        SelfTestInitialized = 7,
        ExtensiveTestInitialized = 8,
        TestFailedFaultCodesNotObtained = 9,
        ConnectionToVehicleLost = 14,
    }
}
