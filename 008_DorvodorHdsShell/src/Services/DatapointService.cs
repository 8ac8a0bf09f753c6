using System.Collections.Generic;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that holds selected datapoints
    /// </summary>
    internal class DatapointService : IDatapointService
    {
        private List<IXvdsDatapoint> _fastReadDatapoints;
        private List<IXvdsDatapoint> _selectedDatapoints;
    }
}
