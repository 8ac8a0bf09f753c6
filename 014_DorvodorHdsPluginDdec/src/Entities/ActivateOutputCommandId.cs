/*
 * Activate-output response and command kinds; implicit values 0 to 3 follow declaration order, so
 * reordering renumbers them.
 */
namespace Dorvodor.Hds.Plugin.Ddec.Entities
{
    public enum ActivateOutputCommandId
    {
        ResponseActivateOutputTest,
        ResponseActivateOutputChangeSelect,
        ResponseActivateOutputClose,
        CommandActivateFunctionFinish,
    }
}
