/*
 * The aftertreatment datapoints of the visual DPF regeneration screen, numbered as in its
 * subscription list (SetupDpfUdis) and as Dorvodor.Xvds.Udi numbers the same readings.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum Udis
    {
        CoolantTemperature = 55,
        ExhaColTempBank = 187,
        ScrPumpSpeed = 724,
        PmSensorTemp = 900,
        ExhaColTempPort = 925,
        ScrTemp = 982,
        DpfAftEgt = 986,
        ExhaustManifoldTemperatureCylinders5_8 = 987,
        AftEgt1 = 990,
        DpfDiffPress = 1237,
        ScrPress = 1310,
        DpfInPress = 1312,
        ScrQualityStatus = 1401,
        ScrPumpCommand = 1487,
        DpfExhaustPressCtrVlvPos = 1514,
        ScrTankLevel = 1549,
        DpfOutletNox = 2500,
        DpfInletNox = 2508,
        ScrInletNox = 2511,
        ScrtHeater1Status = 3146,
        ScrtHeater2Status = 3147,
        ScrtHeater3Status = 3148,
        AftInjStatus = 3150,
        ScrInjStatus = 3151,
        ScrRvVlvPos = 3152,
        ScrtHeater1Current = 7026,
        ScrtHeater2Current = 7027,
        ScrtHeater3Current = 7028,
        PmSensor = 7029,
        SootAccum = 8000,
    }
}
