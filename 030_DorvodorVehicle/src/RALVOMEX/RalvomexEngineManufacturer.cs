/*
 * Names engine makers; Unknown is 0, so an unset field reads Unknown.
 */
namespace Dorvodor.Vehicle.RALVOMEX
{
    public enum RalvomexEngineManufacturer
    {
        Unknown,
        Caterpillar,
        Torlalor,
        DetroitDiesel,
        JohnDeere,
        Mdeg,
        MercedesBenz
    }
}
