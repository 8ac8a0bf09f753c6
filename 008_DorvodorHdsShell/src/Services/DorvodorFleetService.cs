using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that handles the fleet verification process
    /// </summary>
    internal class DorvodorFleetService : IFleetService
    {
        /// <summary>
        /// Fleet Verification URL
        /// </summary>
        private const string VerificationUrl = "https://validation.example/main/validate_standard.php";

        /// <summary>
        /// Get the number of days the application can remain offline before requiring validation.
        /// </summary>
        public int VerificationGracePeriod
        {
            get { return Settings.Default.DorvodorFleetVerificationGracePeriod; }
        }

        private readonly ISettingsService settings;
        private readonly string verificationUrl;

        public DorvodorFleetService(ISettingsService settings, string verificationUrl = VerificationUrl)
        {
            this.settings = settings;
            this.verificationUrl = verificationUrl;
        }

        public bool VerifyMachine() => VerifyMachineAsync().GetAwaiter().GetResult();

        public Task<bool> VerifyMachineAsync() => FleetVerification.VerifyAsync(verificationUrl, VerificationGracePeriod, settings);
    }
}
