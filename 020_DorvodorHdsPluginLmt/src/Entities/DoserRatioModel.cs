/*
 * Declares plain enumerations for the plugin: a message box identifier, an extended test command,
 * a test id, data identifiers, routine test kinds and engine variants.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum HTMLMessageBoxIDs
    {
        DpfLoadingState
    }

    public enum LmtExtendedTestCommands
    {
        StartLabelSet = 0x69 // 105
    }
    
    public enum LmtTestId
    {
        DefReductantDoserPumpOverrideTest = 0x43
    }

    /// <summary>
    /// Each member has an explicit value, and the values are not contiguous, so each one must be
    /// kept exactly.
    /// </summary>
    public enum LmtUdi
    {
        AllowableRoadSpeedMax = 518,
        AllowableRoadSpeedMin = 519,
        AllowableCruiseControlSpeedMax = 520,
        AllowableCruiseControlSpeedMin = 521,
        ParticulateMatterSensorTemperature = 0x384, // 900
        ReductantTankTemperature = 0x3d6, // 982
        FuelLevel1 = 0x5d2, // 1490
        ExhaustPressureControlValvePosition = 0x5ea, // 1514
        TransmissionCurrentGear = 0xAF0, // 2800
        ReductantHeater1Current = 0x1B72, // 7026
        ReductantHeater2Current = 0x1B73, // 7027
        ParticulateMatterSensor = 0x1B74, // 7028
        ReductantHeater3Current = 0x1B75 // 7029
    }

    /// <summary>
    /// Members take implicit values 0, 1, 2 in declaration order, so inserting one shifts later
    /// values.
    /// </summary>
    public enum RoutineTestType
    {
        Procedural,
        Enumeration,
        Numeric,
    }

    public enum LmtVisualDpfEngines
    {
        GM66L5P_28LWN,
        GM30LM2,
        GM66LGH,
        Ford67Pickup,
        Ford67ChassisCab
    }
}
