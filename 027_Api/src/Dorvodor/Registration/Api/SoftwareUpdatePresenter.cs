using System.Threading;

namespace Dorvodor.Registration.Api
{
    public class SoftwareUpdatePresenter
    {
        private readonly ISoftwareUpdateView _view;
        private readonly SynchronizationContext _syncContext;
        private bool _updateWasAvailable;
        private bool _upgradeWasAvailable;
    }
}
