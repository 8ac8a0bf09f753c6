/*
 * Keeps two separate lists of datapoints, one for captured datapoints and one for saved
 * datapoints, for the datapoint service.
 */
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;
using System.Collections.Generic;

internal partial class VehicleDatapointService : IDatapointService
{
    private List<IXvdsDatapoint> _capturedDatapoints;
    private List<IXvdsDatapoint> _savedDatapoints;
}
