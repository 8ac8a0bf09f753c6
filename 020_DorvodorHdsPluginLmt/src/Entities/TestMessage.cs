/*
 * Message codes of the routine screens (the host's test message numbers) and the status codes a
 * routine reports in its update messages.
 */
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum TestMessage
    {
        SendTestCommand = 0,
        StartSpecialTest = (int)TestCommand.StartTest,
        UpdateSuccess = (int)TestCommand.UpdateSuccess,
        EnumerationListDone = (int)TestCommand.SetLabel,
        UpdateFailure = (int)TestCommand.UpdateFailure,

        // Status codes as numbered by the self-test result codes (TestResult).
        COMPLETED = (int)TestResult.TestSuccessful,
        FAILED = (int)TestResult.TestFailedFaults,
        FAILED_Abort = (int)TestResult.TestAborted,
        IN_PROGRESS = (int)TestResult.TestInProgress,
        FAILED_DUE_TO_INCORRECT_CONDITIONS = (int)TestResult.ConditionsNotCorrect,
        NOTSUPPORTED = (int)TestResult.TestNotSupported,
        UNKNOWN_RESULT = (int)TestResult.FailureUnknownResult,
        WAITING_FOR_INCREASED_RPM = 11,
        NO_RESPONSE_FROM_ECU = 12,
        ROUTINE_MESSAGE_NULL = 13,
        CONNECTION_INTERRUPT = (int)TestResult.ConnectionToVehicleLost,
    }
}
