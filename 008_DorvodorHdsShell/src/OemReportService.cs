using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System.Collections.Generic;

/// <summary>
/// Implements IOemReportService; the dictionary holds a replacement name string per module.
/// </summary>
internal class OemReportService : IOemReportService
{
    private Dictionary<IXvdsModule, string> _nameOverrides;
}
