/*
 * Pins DDEC6 readings to explicit, contiguous codes 3503 through 3509, so each value is
 * independent of member order.
 */
namespace Dorvodor.Hds.Plugin.Ddec.Entities
{
    public enum DDEC6_Udi
    {
        DpfRegenStatus = 3503,
        EngineState = 3504,
        FuelTemperature = 3505,
        VehCheckStatusPositive = 3506,
        AirCoolerOutletTemp = 3507,
        LeakCounter = 3508,
        SRA3StatusCode = 3509,
    }
}
