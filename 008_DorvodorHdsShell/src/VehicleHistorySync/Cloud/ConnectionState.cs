/*
 * Whether the vehicle history cloud can be reached or not.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public enum ConnectionState
    {
        Online,
        Offline
    }
}
