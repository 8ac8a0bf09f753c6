using System;
using Xunit;

namespace Dorvodor.Registration.Api.Tests
{
    public class RegistrationApiTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public RegistrationApiTests(StandIn standIn) => this.standIn = standIn;

        [Fact]
        public void CheckForUpdates_FindsTheUpdateAndTheUpgradeOfTheStandInsList()
        {
            var access = new SoftwareUpdateAccess();
            access.Initialize(1, new Version(1, 0), standIn.Server.Prefix + "Software.asmx");

            UpdateResults results = access.CheckForUpdates(false);

            Assert.Equal(UpdateResultCode.Success, results.ResultCode);
            Assert.Equal(new Version(1, 1, 0, 0), results.Update.Version);
            Assert.EndsWith("/downloads/DorvodorHds-1.1.exe", results.Update.SourceLocation.AbsoluteUri);
            Assert.Equal("/quiet", results.Update.CommandLine);
            Assert.Equal(new Version(2, 0, 0, 0), results.Upgrade.Version);
            Assert.Equal("A new major version is available.", results.Upgrade.Message);
        }

        [Fact]
        public void CheckForUpdates_LeavesOutAnUpgradePutOffUnlessForced_AndNothingNewerIsNoUpdate()
        {
            var access = new SoftwareUpdateAccess();
            access.Initialize(1, new Version(1, 0), standIn.Server.Prefix + "Software.asmx");
            access.SetUpgradeResponse(access.CheckForUpdates(false).Upgrade, new UpgradeAvailableResponse(true, false));

            Assert.Null(access.CheckForUpdates(false).Upgrade);
            Assert.NotNull(access.CheckForUpdates(true).Upgrade);

            access.Initialize(1, new Version(2, 0, 0, 0), standIn.Server.Prefix + "Software.asmx");
            UpdateResults latest = access.CheckForUpdates(false);
            Assert.Equal(UpdateResultCode.Success, latest.ResultCode);
            Assert.Empty(latest.Installers);
        }

        [Fact]
        public void CheckForUpdates_WithoutTheServer_IsNotConnected()
        {
            var access = new SoftwareUpdateAccess();
            access.Initialize(1, new Version(1, 0), "http://127.0.0.1:1/Software.asmx");

            Assert.Equal(UpdateResultCode.NotConnected, access.CheckForUpdates(false).ResultCode);
        }

        [Fact]
        public void SoftwareSoap_ServesTheHelpMenuAndTakesTheInstallReport()
        {
            var access = new SoftwareUpdateAccess();
            access.Initialize(1, new Version(1, 1, 0, 0), standIn.Server.Prefix + "Software.asmx");

            Assert.Equal("User guide", Assert.Single(access.GetHelpMenuItems()).Description);
            Assert.True(access.NotifyInstall("KEY", "TOOL"));
            Assert.Contains("KEY TOOL 1.1.0.0", standIn.Server.InstallsReported);
        }

        [Fact]
        public void LicenceCheck_AnswersARefusal()
        {
            RegistrationAccess.Initialize(1, new Version(1, 0));
            RegistrationAccess.RegisterProduct();

            Assert.Equal(RegistrationAccess.RegistrationResult.Fail, RegistrationAccess.RegistrationResultProperty);
            Assert.False(RegistrationAccess.RegistrationValid);
            Assert.False(RegistrationAccess.ConfirmRegistrationValid());
            Assert.False(RegistrationAccess.IsActivationCodeValid("ABCDE12345"));
            Assert.Equal(ActivationStatus.NotValid, RegistrationAccess.LicenseActivationStatus);
            Assert.True(RegistrationAccess.LicenseExpired);
        }

        [Fact]
        public void CodeEntryHelper_SplitsAPastedKey_AndRefusesABadOne()
        {
            var helper = new CodeEntryHelper();

            Assert.True(helper.SetCode("abc123-DEF456 ghi789"));
            Assert.Equal("ABC123-DEF456-GHI789", helper.Code);
            Assert.True(helper.IsComplete);

            Assert.False(helper.SetCode("ABC12$-DEF456-GHI789"));
            Assert.False(helper.SetCode("ABC123DEF456GHI7890"));
            Assert.Equal("ABC123-DEF456-GHI789", helper.Code);

            Assert.True(helper.SetCode("ABC12"));
            Assert.False(helper.IsComplete);
        }
    }
}
