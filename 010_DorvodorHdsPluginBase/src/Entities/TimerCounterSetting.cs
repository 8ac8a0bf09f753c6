namespace Dorvodor.Hds.Plugin.Base.Entities
{
    public enum TimerCounterSetting
    {
        CountUp,
        CountDown
    };
}
