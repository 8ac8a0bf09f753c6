/*
 * Caution types in field 2 of a show-caution-dialog message (numbered as the older plugin's
 * HTMLMessageBoxIDs).
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum CautionDialog
    {
        DpfRegenLoadingState,
    }
}
