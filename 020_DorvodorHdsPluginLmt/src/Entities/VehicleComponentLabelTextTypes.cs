/*
 * Text codes of set-label messages; 2 asks for the Abort button (as the older plugin's ButtonTextId).
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public enum VehicleComponentLabelTextTypes
    {
        WirelessStarted = 2,
    }
}
