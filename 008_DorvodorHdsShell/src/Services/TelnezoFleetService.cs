using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that handles the fleet verification process
    /// </summary>
    internal class TelnezoFleetService : IFleetService
    {
        /// <summary>
        /// Telnezo Verification URL
        /// </summary>
        private const string VerificationUrl = "https://validation.example/main/validate_lease.php";
        /// <summary>
        /// Get the number of days the application can remain offline before requiring validation.
        /// </summary>
        public int VerificationGracePeriod
        {
            get { return Settings.Default.TelnezoFleetVerificationGracePeriod; }
        }

        private readonly ISettingsService settings;
        private readonly string verificationUrl;

        public TelnezoFleetService(ISettingsService settings, string verificationUrl = VerificationUrl)
        {
            this.settings = settings;
            this.verificationUrl = verificationUrl;
        }

        public bool VerifyMachine() => VerifyMachineAsync().GetAwaiter().GetResult();

        public Task<bool> VerifyMachineAsync() => FleetVerification.VerifyAsync(verificationUrl, VerificationGracePeriod, settings);
    }
}
