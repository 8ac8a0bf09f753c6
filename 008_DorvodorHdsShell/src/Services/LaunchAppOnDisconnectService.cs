/*
 * Holds one application and launches it the next time the connection service reports the None
 * state, the state BeginDisconnect sets once the modules are unregistered.
 */
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
    internal class LaunchAppOnDisconnectService : ILaunchAppOnDisconnectService
    {
        private readonly IConnectionService _connectionService;
        private OemApplicationModel _application;
        public OemApplicationModel Application
        {
            get { return _application; }
            set { _application = value; }
        }

        /// <summary>
        /// Once the vehicle is disconnected, the waiting application is launched, once.
        /// </summary>
        public LaunchAppOnDisconnectService(IConnectionService connectionService)
        {
            _connectionService = connectionService;
            _connectionService.ConnectVehicleStateChanged += (s, e) =>
            {
                // The field is copied to a local and cleared before Launch runs, so another None
                // event does not launch the same application a second time.
                var application = _application;
                if (e.State == ConnectVehicleState.None && application != null)
                {
                    _application = null;
                    application.Launch();
                }
            };
        }
    }
}
