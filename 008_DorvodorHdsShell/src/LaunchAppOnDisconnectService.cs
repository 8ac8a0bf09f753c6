/*
 * Holds, behind a plain read-write property, the OEM application model that the disconnect launch
 * service works with.
 */
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

class LaunchAppOnDisconnectService : ILaunchAppOnDisconnectService {
    readonly IConnectionService _connectionService;

    OemApplicationModel _oemApplication;

    public OemApplicationModel Application {
        get { return _oemApplication; }
        set { _oemApplication = value; }
    }
}
