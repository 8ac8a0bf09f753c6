/*
 * Message codes, test states, results and test ids of the procedural test. The numbers are those
 * the generic plugin's procedural test gives as literals; the table commands are 302 to 305.
 */
namespace Dorvodor.Hds.Plugin.QualaNia
{
    public enum IpcCommand : short
    {
        NotUsed = 0,
        DisplayTestInProgressLabel = 103,
        SendButtonStateCommand = 107,
        SendEnableQuitCommand = 108,
        SendStartTimerMessage = 115,
        SendStartSpecialTestMessageCommand = 201,
        SendMessageError = 203,
        SendProceduralTestUpdateCommand = 206,
        SendSetLabelCommand = 208,
        SendProceduralTestUpdateFailCommand = 217,
        TableSetHeader = 302,
        TableSetRow = 303,
        TableClearRows = 304,
        TableSetColumnsWidth = 305
    }

    public enum CommandResult : short
    {
        DiagnosticSecurityNotPassed = -1,
        Success = 0,
        SetButtonLabel = 105
    }

    /// <summary>
    /// Status of an update message. Fail stands nowhere in the code: it takes the first free number.
    /// </summary>
    public enum DiagnosticTestState
    {
        SuccessDone = 0,
        Fail = 1,
        FailAuto = 2,
        SuccessInProgress = 3,
        FailConditionsNotMet = 4,
        FailNotSupported = 5,
        FailLockedOut = 6,
        SuccessMoreToDone = 10,
        FailNoResponse = 11,
        SuccessWaitingEngineSpeedIncrease = 13,
        FailCommunicationsInterrupted = 14,
        SuccessWaitingForContinueResponse = 15,
        Complete = 16
    }

    /// <summary>
    /// Test ids of the start message. The ten "successful" tests take the generic plugin's ten
    /// numbers in order (the three DPF switches its run of three); the names with no number there
    /// follow after 0x69.
    /// </summary>
    public enum TestId
    {
        RegenerationEnable = 0x0D,
        RegenerationDisable = 0x0F,
        ForcedRegeneration = 0x12,
        AuxRegenerationDevice = 0x13,
        ClearDPFLampCommand = 0x15,
        AfterTreatmentFuelEnable = 0x18,
        FuidQuality = 31,
        DPFSwitch1 = 0x23,
        DPFSwitch2 = 0x24,
        DPFSwitch3 = 0x25,
        CaptureRealtimeTorqueTest = 38,
        CalcAndStoreRealtimeTorqueTorqueTest = 40,
        DPFInhibit = 0x69,
        AfterTreatmentFuelDisable = 0x6A,
        RegTempThresholdEnable = 0x6B,
        RegTempThresholdDisable = 0x6C,
        SpeedCalibration = 0x6D
    }
}
