/*
 * Declares two integer-valued enums: one holding data item identifiers for the reductant tank
 * temperature and reagent tank level, and one holding numeric identifiers for the plugin's tests.
 */
namespace Dorvodor.Hds.Plugin.Torlalor.Entities
{
    public enum TorlalorUdiList
    {
        // DEF Tank Fluid Temperature
        Udi_ReductantTankTemperature = 982,

        // DEF Level
        Udi_ReagentTankLevel = 1549,
    }

    public enum TorlalorTestId
    {
        Generic = 0,
        CylinderCutout = 2,
        EngineStateMonitor = 3,
        SwitchSensorConnectionTest = 6,
        InjectorCodes = 10,
        EngineAbuseHistory = 23,
        FuelInjectorReset = 25,
        ElectricLiftPumpEPA04 = 38,
        TurboChargerActuatorEPA04 = 39,
        EGRValveTest = 40,
        ElectricLiftPumpOverride = 56,
    }
}
