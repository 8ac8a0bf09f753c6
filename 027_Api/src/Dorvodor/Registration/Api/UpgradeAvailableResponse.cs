/*
 * The user's two answers to an offered upgrade, fixed by the constructor and read by
 * SoftwareUpdateAccess.SetUpgradeResponse.
 */
namespace Dorvodor.Registration.Api
{
    public class UpgradeAvailableResponse
    {
        private bool doNotShowAgain;

        private bool remindLater;

        public UpgradeAvailableResponse(bool doNotShowAgain, bool remindLater)
        {
            DoNotShowAgain = doNotShowAgain;
            RemindLater = remindLater;
        }

        public bool DoNotShowAgain { get; private set; }

        public bool RemindLater { get; private set; }
    }
}
