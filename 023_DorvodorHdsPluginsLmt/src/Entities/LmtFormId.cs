/*
 * Numbers each test screen; LmtPluginAttribute uses these numbers to tie a plugin class to its
 * screen.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{	
    public enum LmtFormId
    {
        /// <summary>
        /// Each screen is identified by its explicit number, not by member order, so reordering
        /// members changes nothing but renumbering them does.
        /// </summary>
        LMT_Cylinder_Cutout_Screen = 751,
        LMT_DPF_Regen_Screen = 753,

        // Hummer Solenoid Amps Screen
        LMT_Hummer_Solenoid_Amps_Screen = 754,
        LMT_Hummer_Shift_Transmission_Screen = 755,
        LMT_ProceduralTest = 756,
        LMT_Toggle_Tests_Screen = 757,
        LMT_KOEO_KOER_Tests_Screen = 758,
        LMT_Numeric_Tests_Screen = 759,
        LMT_CynonoGearCommandTest = 760,
        LMT_EnumerationTest = 761,
        LMT_InjectorBalanceTest = 762,
        LMT_TransAdaptive = 763,
        LMT_RelativeCompression = 764,
        LMT_RoutineTests = 765,
        LMT_HighPressureFuelTest = 766,
    }
}
