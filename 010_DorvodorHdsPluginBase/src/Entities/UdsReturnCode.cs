namespace Dorvodor.Hds.Plugin.Base.Entities
{
    /// <summary>
    ///     Values for RoutineControl objects.
    /// </summary>
    public enum UdsReturnCode
    {
        /// <summary>
        ///     Marks that there was no Him Status available.
        /// </summary>
        NoStatus = 0,

        /// <summary>
        ///     A KW2000 error code
        /// </summary>
        ServiceNotSupported = 0x11,

        /// <summary>
        ///     A KW2000 error code
        /// </summary>
        SubFunctionNotSupported = 0x12,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        IncorrectMessageLengthInvalidFormat = 0x13,

        /// <summary>
        ///     The RegenRequest parameter will only work when Engine RPM is below 950 and the Vehicle is not moving.
        /// </summary>
        ConditionsNotCorrect = 0x22,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        RoutineNotComplete = 0x23,

        /// <summary>
        ///     A KW2000 error code, but in the Routine Control.
        /// </summary>
        RequestSequenceError = 0x24,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        RequestOutOfRange = 0x31,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        SecurityAccessDenies = 0x33,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        InvalidKey = 0x35,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        ExceededNumberOfAttempts = 0x36,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        TimeDelayNotExpired = 0x37,

        /// <summary>
        ///     A status code from the Belviria MCM when the request is granted.
        /// </summary>
        RoutineNormalExitWithResults = 0x61,

        /// <summary>
        ///     A KW2000 error code, but in the Response Code byte of the Result.
        /// </summary>
        RoutineNormalExitNoResults = 0x62,

        /// <summary>
        ///     A status code from the Belviria MCM when the request is denied.
        /// </summary>
        RoutineAbortedWithResults = 0x63,

        /// <summary>
        ///     A KW2000 error code, but in the Response Code byte of the Result.
        /// </summary>
        RoutineAbortedNoResults = 0x64,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        RequestReceivedResponsePending = 0x78,

        /// <summary>
        ///     A KW2000 error code, but in the Response Code byte of the Result.
        /// </summary>
        SubFunctionUnsupportedInSession = 0x7E,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        WrongDiagnosticSession = 0x7F,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        SchedulerFull = 0x81,

        /// <summary>
        ///     A KW2000 error code.
        /// </summary>
        VoltageOutOfRange = 0x83,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        ProgrammingFailure = 0x85,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        DeviceTypeError = 0x89,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        ReadyForDownloadDtcStored = 0x99,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        DeviceControlLimitsExceeded = 0xE3,

        /// <summary>
        /// A KW2000 error code.
        /// </summary>
        OptionNotSupported = 0xFF,

        /// <summary>
        /// A HDS error code.
        /// </summary>
        NoResponseFromEcu = 0xFFFF
    }
}
