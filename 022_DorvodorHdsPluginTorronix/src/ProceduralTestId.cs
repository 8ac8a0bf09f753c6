/*
 * Numeric ids of the procedural tests, as sent in field 4 of the StartSpecialTest message and cast
 * directly from int by the view model. The numbers have gaps (6, 12, 13, 15 to 18, 21, 24, 73 to
 * 78). Of these, 12, 13, 17, 18, 21 and 24 are named in TorronixProceduralTestId instead, and a
 * cast of an unnamed number still succeeds but matches no member.
 */
namespace Dorvodor.Hds.Plugin.Torronix
{
    /// <summary>
    /// The ids of the procedural tests.
    /// </summary>
    public enum ProceduralTestId
    {
        /// <summary>
        /// This is the default value, so the view model's test id is Generic until a
        /// StartSpecialTest message sets it.
        /// </summary>
        Generic = 0,
        InjectorCutout = 1,
        CylinderBalancing = 2,
        DPFRegeneration = 3,
        CylinderCompression = 4,
        /// <summary>
        /// This and DefHeatingValve are the only ids that make the view model show the heating text
        /// when a test starts.
        /// </summary>
        DefHoseResistorHeaters = 5,
        DefHeatingValve = 7,
        SCRCrystalSublimation = 8,
        SCRSystemDrain = 9,
        VGTServiceRoutine = 10,
        EGTValveControl = 11,
        SCRPressureBuild = 14,
        ResetAllTripData = 19,
        CompressionBrakeTest = 20,
        /// <summary>
        /// Shares both 22 and its name with TorronixProceduralTestId, and 23 is shared with that
        /// enum's oil pressure test.
        /// </summary>
        TorronixFuelConsumptionData = 22,
        OilPressureTestServiceRoutine = 23,
        ExhaustAftSystemActiveDiagnostic = 25,
        AFT_SensorMonitoring = 26,
        NOxConversion = 27,
        WarmHoldFunction = 28,
        PistonCooling = 29,
        EngineProtectionDataService = 30,
        InjectorClickTest = 31,
        SystemResetTest = 32,
        SootLevelResetTest = 33,
        AftInjectorAdaptiveFactor = 34,
        InjectorCodes = 35,
        ACMLearnedDataReset = 36,
        ExitInducement = 37,
        CombustionAtomizationAirValveEPA07 = 38,
        AftFuelShutOffValveCV = 39,
        MasterAirValveEPA07 = 40,
        SupplementalAirValveEPA07 = 41,
        AftertreatmentInjectorActivationEPA07 = 42,
        IgnitionCoilActivationEPA07 = 43,
        AftertreatmentFuelPumpActivationEPA07 = 44,
        AftSystemServiceReset = 45,
        AftFuelShutoffValveEPA07 = 46,
        AftFuelShutoffValveEPA10SA = 47,
        ScrCrystalSublimationEPA10 = 48,
        DischargeRecirculationValve = 49,
        AftAtomizationAirValveEPA10SA = 50,
        AftCombustionAirValveEPA10SA = 51,
        AftDpfAirShutOffEPA10SA = 52,
        AftAirShutOffAndAtomization = 53,
        AftAllDpfAirValvesEPA10SA = 54,
        AftFuelPumpActivationEPA10SA = 55,
        AftInjectorFlowActivationCV = 56,
        AftInjectorAirLeakCV = 57,
        ScrStartupTestEPA10 = 58,
        ActiveDiagnosticEPA10SA = 59,
        IgnitionCoilActivationTestEPA10SA = 60,
        EgrValveActivation = 61,
        DpfRegenerationSwitchStatus = 62,
        FuelFlowEPA10 = 63,
        AftInjectorActivationEpa10CV = 64,
        ScrRegeneration = 65,
        ExhaustAFTServiceRegen = 66,
        ClutchWearCheck = 67,
        ControlHousingGearActivate = 68,
        TransmissionRemoved = 69,
        ClutchCylinder = 70,
        ParameterReset = 71,
        ParameterResetVNL4 = 72,
        AFTSystemLoggedData = 79,
        ClutchDrag = 80,
        RangeCylinderShiftTimes = 81,
        PwmClutchActivationTransmissionRemoved = 82,
        PwmClutchActivationTransmissionInstalled = 83,
        PwmValvesClutch = 84,
        SplitCylinder = 85,
        GearSelectorCyl23 = 86,
        GearSelector1Reverse = 87,
        Gears = 88,
        /// <summary>
        /// Has a different number from WarmHoldFunction (28); the two are separate ids.
        /// </summary>
        WarmHoldFunctionTest = 89
    }
}
