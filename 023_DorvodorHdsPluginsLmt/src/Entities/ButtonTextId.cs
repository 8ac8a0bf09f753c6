/*
 * Identifies button captions; the members take values 0 to 4 in declared order.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum ButtonTextId
    {
        TextStart,
        TextQuit,
        TextAbort,
        TextContinue,
        TextStop,
    }
}
