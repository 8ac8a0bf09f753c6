/*
 * Why a sync run fails: no local storage, or no cloud.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public enum SyncRunFailureReason
    {
        LocalStorageDoesNotExist,
        CloudIsNotAvailable
    }
}
