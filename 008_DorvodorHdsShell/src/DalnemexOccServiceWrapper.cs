/*
 * Holds the endpoint configuration name and the service key for the OCC SOAP service wrapper.
 */
using Dorvodor.Hds.Shell.Services;

internal partial class DalnemexOccServiceWrapper : IDalnemexOccServiceWrapper
{
    private const string EndpointConfigurationName = "OCCDorvodorSoap";
    private const string ServiceKey = "<OCC_SERVICE_KEY>";
}
