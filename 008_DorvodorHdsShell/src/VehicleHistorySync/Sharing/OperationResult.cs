/*
 * Outcome of a sharing call; ApiNotAvailable separates an unreachable service from a refusal.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public enum OperationResult
    {
        Success,
        Fail,
        ApiNotAvailable
    }
}
