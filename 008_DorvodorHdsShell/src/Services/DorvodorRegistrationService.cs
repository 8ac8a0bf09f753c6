using Microsoft.Win32;
using Dorvodor.IQ.Platform.UpdateEngine.Onlineupdates;
using Dorvodor.IQ.Platform.UpdateEngine.OnlineUpdates;
using Dorvodor.IQ.Platform.UpdateEngine.Updates;
using Dorvodor.Logger;
using Dorvodor.Registration.API;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Registration.Controllers;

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
