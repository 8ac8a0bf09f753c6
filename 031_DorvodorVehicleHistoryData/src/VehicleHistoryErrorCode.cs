/*
 * Error codes; IndexFileCorrupt is 0, so it equals the enum's default value.
 */
namespace Dorvodor.VehicleHistory.Data
{
    public enum VehicleHistoryErrorCode
    {
        IndexFileCorrupt = 0
    };
}
