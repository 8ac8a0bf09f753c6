using Microsoft.Win32;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    internal class DorvodorRegistrationService : IDorvodorRegistrationService
    {
        public bool IsServiceAvailable => RegistrationAppControllers.Receiver.IsServiceAvailable;
        public bool IsConnected => RegistrationAppControllers.Receiver.IsConnected;
        public bool IsRegistered => RegistrationAppControllers.Receiver.IsRegistered;
        public string ProductKey => RegistrationAppControllers.Receiver.ProductKey;
        public string ToolId => RegistrationAppControllers.Receiver.ToolId;
        public int ProductKeyLength => RegistrationAppControllers.Receiver.ProductKeyLength;
    }
}
