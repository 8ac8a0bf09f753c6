/*
 * Lists the three timer actions: none, start and stop, numbered from zero.
 */
namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public enum TimerSetting
    {
        None,
        StartTimer,
        StopTimer
    }
}
