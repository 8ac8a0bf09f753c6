/*
 * Sharing scope; None and NoSharing both leave cloud search off in VehicleHistorySessions.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public enum SharingOption
    {
        None,
        Global,
        Domain,
        User,
        NoSharing
    }
}
