/*
 * Delay settings numbered consecutively from 100 to 115; each value is a code, not the factor in
 * its name.
 */
namespace Dorvodor.Xvds
{
    public enum DelayMultiplier
    {
        SLOW2 = 100,
        SLOW4 = 101,
        SLOW8 = 102,
        SLOW16 = 103,
        SLOW32 = 104,
        SLOW64 = 105,
        SLOW128 = 106,
        FAST2 = 107,
        FAST4 = 108,
        FAST8 = 109,
        FAST16 = 110,
        FAST32 = 111,
        FAST64 = 112,
        FAST128 = 113,
        NORMAL = 114,
        ZERO = 115,
    }
}
