namespace Dorvodor.Hds.Plugin.Base.Entities
{
    public enum TimerCounterSetting
    {
        CountUp,
        CountDown,

        // The names the plugins use for the same two modes.
        Elapsed = CountUp,
        Remaining = CountDown,
        OFF = CountUp,
        ON = CountDown,
        Count_up = CountUp,
        Count_Down = CountDown
    };
}
