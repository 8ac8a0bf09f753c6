/*
 * Numbers procedural tests with fixed, non-contiguous values.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{	
    public enum ProceduralTestId
    {
        /// <summary>
        /// Casting an unlisted integer to this enum still succeeds but yields an unnamed value.
        /// ResetTransAdapts (13) and ResetTransmissionAdapts (34) are distinct values.
        /// </summary>
        KeyOnEngineOff = 5,
        KeyOnEngineRunning = 6,
        AbsSelfTest = 10,
        ResetTransAdapts = 13,
        ResetKam = 15,
        KOERGlowPlugMonitorTest = 17,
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
    }
}
