/*
 * Gives data item names fixed numeric identifiers, which are not listed in numeric order.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum LmtUdi
    {
        FuelLevel1 = 1490,
        TransmissionCurrentGear = 2800,
        ReductantTankTemperature = 982,
    }
}
