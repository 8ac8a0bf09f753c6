/*
 * Label types of set-label messages; the older plugin numbers its set-button-text label 105.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum LabelType
    {
        StartRoutine = 105,
        AbortButtonEnabled = StartRoutine,
    }
}
