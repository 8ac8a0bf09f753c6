
/*
 * Gives fixed registration answers: never registered, service unavailable, always connected, with
 * constant product key and tool id.
 */
namespace Dorvodor.Hds.Shell.Services
{
    internal class DummyRegistrationService : IDorvodorRegistrationService
    {
        public bool IsRegistered => false;
        public bool IsServiceAvailable => false;
        public bool IsConnected => true;
        public string ProductKey => "12345";
        public string ToolId => "12345";
        public int ProductKeyLength => 5;
    }
}
