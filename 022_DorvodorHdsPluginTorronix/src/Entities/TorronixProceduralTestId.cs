/*
 * Ids for a separate set of procedural tests; their numbers fill gaps in ProceduralTestId, except
 * 22 and 23, which both enums use.
 */
namespace Dorvodor.Hds.Plugin.Torronix.Entities
{
    /// <summary>
    /// The ids of the procedural tests.
    /// </summary>
    public enum TorronixProceduralTestId
    {
        Default = 0,
        TorronixIntakeAndExhaustSystemsCheck = 12,
        TorronixBoostPressureTestDrive = 13,
        TorronixResponseTestDrive = 17,
        TorronixAccelerationPedalPosition = 18,
        TorronixFuelPressure = 21,
        TorronixFuelConsumptionData = 22,
        TorronixOilPressureTest = 23,
        TorronixFuelConsumptionCheck = 24
    }
}
