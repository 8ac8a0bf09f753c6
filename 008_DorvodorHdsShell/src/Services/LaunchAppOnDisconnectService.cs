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
    }
}
