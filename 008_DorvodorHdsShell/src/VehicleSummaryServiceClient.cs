/*
 * Holds an API key and a log service for the vehicle summary service client.
 */
using System;
using System.ServiceModel;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.VehicleSummaryServiceReference;

internal partial class VehicleSummaryServiceClient : IVehicleSummaryServiceWrapper
{
    private const string ApiKey = "<VEHICLE_SUMMARY_API_KEY>";
    private readonly ILogService _logService;
    private readonly string _serviceUrl;

    public VehicleSummaryServiceClient(ILogService logService, string serviceUrl)
    {
        _logService = logService;
        _serviceUrl = serviceUrl;
    }

    /// <summary>
    /// Sends one health report to the VehicleSummary SOAP service; true when the service stored it.
    /// </summary>
    public bool UploadHealthReport(string reportContent, int productId, string deviceDetail)
    {
        var binding = new BasicHttpBinding(_serviceUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
        var factory = new ChannelFactory<IVehicleSummary>(binding, new EndpointAddress(_serviceUrl));
        try
        {
            var result = factory.CreateChannel().HealthReportUpload(new SO_HealthReport { AccessKey = ApiKey, ProductId = productId, DeviceDetail = deviceDetail, Report = reportContent });
            factory.Close();
            return result > 0;
        }
        catch (Exception ex)
        {
            factory.Abort();
            _logService.WriteError("VehicleSummaryServiceClient.UploadHealthReport", ex);
            return false;
        }
    }
}
