/*
 * Holds an API key and a log service for the vehicle summary service client.
 */
using Dorvodor.Hds.Shell.Services;

internal partial class VehicleSummaryServiceClient : IVehicleSummaryServiceWrapper
{
    private const string ApiKey = "<VEHICLE_SUMMARY_API_KEY>";
    private readonly ILogService _logService;
}
