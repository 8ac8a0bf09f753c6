namespace Dorvodor.Registration.Api
{
    public class SoftwareUpdateAccess
    {
        private static SoftwareUpdateAccess instance;

        private readonly object syncRoot;

        private volatile bool installing;

        public static SoftwareUpdateAccess Instance { get; }

        public bool Cancel { get; set; }

        public bool InstallHasStarted { get; }
    }
}
