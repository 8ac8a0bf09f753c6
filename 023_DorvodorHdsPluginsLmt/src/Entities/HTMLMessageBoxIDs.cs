/*
 * Names HTML message boxes; its only member has the value zero.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum HTMLMessageBoxIDs
    {
        DpfLoadingState,
    }
}
