/*
 * The test ids of the start message that the Belviria view models branch on, and the parameter of
 * the on/off start command. Their numbers stand nowhere in the code: Default is 0 and the rest
 * follow in order.
 */
namespace Dorvodor.Hds.Plugin.Belviria
{
    public enum ProceduralTestId
    {
        Default = 0,
        EGRActuation,
        VNTActuation,
        CommonRailPressureTest,
        FuelLeakCheck,
        TurbochargerTest,
        DefDoserTest,
        AtomizerFuelInjection
    }

    public enum TestParam
    {
        Off = 0,
        On = 1
    }
}
