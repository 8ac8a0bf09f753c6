/*
 * Gives each generic procedural test an explicit integer id. The numbers are sparse and not all
 * unique, so an id identifies a value, not always a single name.
 */
namespace Dorvodor.Hds.Plugin.Base.Entities
{
    /// <summary>
    ///     Contains the IDs for all the Generic procedural tests in the Dorvodor.Hds.Procedures namespace.
    /// </summary>
    public enum ProceduralTestId
    {
        KeyOnEngineOff = 5,
        KeyOnEngineRunning = 6,
        AbsSelfTest = 10,
        ResetTransAdapts = 13,
        ResetKam = 15,
        KOERGlowPlugMonitorTest = 17,
        /// <summary>
        /// This member shares 17 with KOERGlowPlugMonitorTest, so ToString on 17 yields only one of
        /// the two names, and a switch cannot have a case for both.
        /// </summary>
        ScrSystemParkedEfficiency = 17,
        ClearfuelInjectorandHPPumpAdaptiveTables = 18,
        ResetDPFData = 19,
        ClearDPFData = 21,
        ClearEGRAdaptTables = 24,
        ReductantFluidQuality = 31,
        ResetTransmissionAdapts = 34,
        ClearGarageAdaptsFastBase = 35,
        ClearAllAdaptsToFast = 36,
        PresetAllAdaptsToFast = 37,
        ChryslerToggleOnOffTests = 38,
        ChryslerResetDutyCycleMaps = 39,
        ChryslerInjectorStateTests = 40,
        LowTempAtd = 45,
        CheckFuelSystemHealth = 85,
    }
}
