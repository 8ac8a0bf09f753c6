/*
 * Holds the endpoint configuration name and the service key for the OCC SOAP service wrapper.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.DalnemexOccServiceReference;
using Dorvodor.Hds.Shell.Services;

internal partial class DalnemexOccServiceWrapper : IDalnemexOccServiceWrapper
{
    private const string EndpointConfigurationName = "OCCDorvodorSoap";
    private const string ServiceKey = "<OCC_SERVICE_KEY>";
    private readonly string _serviceUrl;

    public DalnemexOccServiceWrapper(string serviceUrl)
    {
        _serviceUrl = serviceUrl;
    }

    /// <summary>
    /// Submits the vehicle health report in the file to the OCC service and returns its answer.
    /// </summary>
    public string SubmitVhr(string path)
    {
        var binding = new BasicHttpBinding(_serviceUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None) { Name = EndpointConfigurationName };
        var factory = new ChannelFactory<OCCDorvodorSoap>(binding, new EndpointAddress(_serviceUrl));
        try
        {
            var result = factory.CreateChannel().SubmitVHR(ServiceKey, File.ReadAllText(path));
            factory.Close();
            return result;
        }
        catch
        {
            factory.Abort();
            throw;
        }
    }

    public Task<string> SubmitVhrAsync(string path)
    {
        return Task.Run(() => SubmitVhr(path));
    }
}
