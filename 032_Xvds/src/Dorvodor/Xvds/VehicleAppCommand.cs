/*
 * Lists the short-backed command numbers accepted by IXvdsModule.RunVehicleAppCommand, which
 * returns an XvdsResult for each run. The numbers fall into three blocks: 1001 to 1042, 2000 to
 * 2001, and 3000 to 3008. Casting a new value into this enum is legal in C#, so only listed
 * members are named commands.
 */
namespace Dorvodor.Xvds
{
    /// <summary>
    /// Indicates a command to be performed by the XVDS application layer.
    /// </summary>
    public enum VehicleAppCommand : short
    {
        /// <summary>
        /// Values must fit in a short, because the enum is declared with a short underlying type,
        /// so any new command must stay at or below 32767.
        /// </summary>
        StartCalibration = 1001,
        EndCalibration = 1002,
        ProgramCalibrationsAsync = 1003,
        CanClearAllFaults = 1004,
        DoesAppNeedGuiSupport = 1005,
        GetEventGroups = 1006,
        GetExtendedInfoGroups = 1007,
        RegistrationIsComplete = 1008,
        DisplayExtendedInfo = 1009,
        EnterFaultCodeView = 1010,
        LeaveFaultCodeView = 1011,
        GetConnectionInfo = 1012,
        DisplayExtendedInfoPC = 1013,
        DisplayTests = 1014,
        DisplayCalibrations = 1015,
        UpdateTripData = 1016,
        GetUndefinedFaultData = 1017,
        GetCalibrationStatus = 1018,
        CloudSecuredAuthentication = 1019,
        IsSavingCalibrationsSupported = 1021,
        GetCalibrationFilesPath = 1022,
        SaveCalibrations = 1023,
        PreviewCalibrationsFile = 1024,
        RestoreCalibrations = 1025,
        PromptForCalibrationPasswords = 1026,
        LoadCalibrations = 1027,
        DisplayEmptyCalibrationCategories = 1028,
        EnterParametersView = 1029,
        LeaveParametersView = 1030,
        EnterCalibrationsView = 1031,
        LeaveCalibrationsView = 1032,
        EnterTestsView = 1033,
        LeaveTestsView = 1034,
        PopulateCalibrations = 1035,
        GetFreezeFrameCategoryId = 1036,
        ProgramCalibrations = 1037,
        GenerateVehicleHealthReport = 1038,
        CanResetTripData = 1039,
        ResetTripData = 1040,
        GetFreezeFrameCategoryIdByIndex = 1041,
        GetEcuType = 1042,
        /// <summary>
        /// The two data commands share the 2000 block, apart from the 1000-range calibration, view
        /// and fault commands.
        /// </summary>
        GetSpecificData = 2000,
        GetGenericData = 2001,
        /// <summary>
        /// The 3000 block begins here and runs to CancelReportGeneration at 3008.
        /// </summary>
        GetVin = 3000,
        GetControllerUpgradeStatus = 3001,
        ControllerUpgrade = 3002,
        RunProcedureByVdsid = 3003,
        GetFaultClearingCapabilities = 3004,
        EnableHighResolutionData = 3005,
        DisableHighResolutionData = 3006,
        UpdatePublicDatapointCategories = 3007,
        CancelReportGeneration = 3008
    }
}
