namespace Dorvodor.Hds.Plugin.Base.Entities
{
    public enum VariableArgumentTestId
    {
        AftShutoffValveInjectorOverride =2,
        AftMaintenance = 4,
        AftDefRegeneration = 5,
        AftScrPerformance = 7,
        AftDefSystemLeak = 10,
        SaeJ1939DatalinkControl = 11,
        DefLineHeater4Relay = 12,
        FastIdleWarmup = 14,
        FanOverride = 16,
        FuelSystemLeakage = 20,
        FuelInjectorPerformance = 22,
        SetupForDynamometer = 27,
        StarterLockoutRelayDriverOverride = 28,
        DefDoserPumpOverride = 32,
        DefLineHeater1Relay = 33,
        DefTankHeater1Relay = 34,
        VgtElectronicActuatorInstallAndCalibration = 35,
        VgtHysteresis = 36,
        DpfRestrictionTest = 37,
        RalvomexScrSAirPressureSystemCheck = 39,
        PaccarAcmRelayTest = 40,
        PaccarDefSystemLeak = 41,
        RalvomexDocFacePlugCleaning = 47,
        AftSCRPerformanceEPA07 = 48,
        AftDefSystemLeakEPA07 = 49,
        PaccarDosingInjectorTests = 50,
        CurrentBasedRegenTest = 51,
        IntakeAirHeaterOverrideTest = 52,
        ScrMaintenance = 53,
        GasThrottleControl = 54,
        DefDoserAirSolenoidClickTest = 55,
        RalvomexDefCoolantControlValve = 56,
        ScrSystemOutputComponent = 60,
        RalvomexAccumulatedFuelMassSync = 61,
        AFTNOxSensorTest = 63,
        EfcActuatorOverride = 66,

        // The name the generic plugin uses for the same test.
        StarterLockout = StarterLockoutRelayDriverOverride,


    }
}
