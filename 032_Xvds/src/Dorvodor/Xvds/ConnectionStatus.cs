/*
 * Short-backed connection states; the default value 0 means VehicleConnected.
 */
namespace Dorvodor.Xvds
{
    public enum ConnectionStatus : short
    {
        VehicleConnected = 0,
        VehicleDisconnected = 1,
        VehicleAppReconnectPassed = 2,
        VehicleAppReconnectFailed = 3,
    }
}
