/*
 * Names fuel kinds; Unknown is 0, the value an unassigned field holds.
 */
namespace Dorvodor.Vehicle.RALVOMEX
{
    public enum RalvomexFuelType
    {
        Unknown,
        Diesel,
        Propane,
        NaturalGas,
        Cng
    }
}
