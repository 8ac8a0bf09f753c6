/*
 * Where a listed session is kept: cloud only, both, or local only.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public enum SessionPresence
    {
        Cloud,
        CloudAndLocal,
        LocalStorage
    }
}
