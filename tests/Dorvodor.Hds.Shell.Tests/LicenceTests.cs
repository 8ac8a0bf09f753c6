using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.ViewModel.Settings;
using Dorvodor.IQ.Platform.ActivationCodeDecoder;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// Licence, trial, fleet and product-key services as the shell registers them, against the refusing stand-ins.
    /// </summary>
    [Collection("Shell")]
    public class LicenceTests
    {
        static LicenceTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public async Task TrialsScreenGetsNoTrialDaysAndOffersRegistration()
        {
            using (var server = new CylatoServer.CylatoServer(TestContainer.FreePrefix(), Path.GetTempPath()))
            {
                server.Start();
                var trials = new TrialsViewModel(new CylatoWebService(server.Prefix));
                await trials.LoadTrialDaysAsync();

                Assert.Equal(Strings.TrialExpired, trials.TrialStatus);
                Assert.Equal("Upgrade Now?", trials.Message);
                Assert.False(trials.TryCommand.CanExecute(null));
                trials.RegisterCommand.Execute(null);
                Assert.Equal(TrialViewResult.Register, trials.Result);
                Assert.True(trials.IsCloseWindow);
            }

            var offline = new TrialsViewModel(new CylatoWebService(TestContainer.FreePrefix()));
            await offline.LoadTrialDaysAsync();
            Assert.Equal(Strings.TrialRequiresInternetConnection, offline.TrialStatus);
        }

        [Fact]
        public void SummaryReportIsUploadedToCylato()
        {
            string reports = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string report = Path.GetTempFileName();
            File.WriteAllText(report, "summary");
            using (var server = new CylatoServer.CylatoServer(TestContainer.FreePrefix(), reports))
            {
                server.Start();
                Assert.True(new CylatoWebService(server.Prefix).UploadVehicleSummaryReport(report));
            }
            Assert.Equal("summary", File.ReadAllText(Path.Combine(reports, Path.GetFileName(report))));
            Assert.False(new CylatoWebService(TestContainer.FreePrefix()).UploadVehicleSummaryReport(report));
        }

        [Fact]
        public void MirabexProductKeyIsInvalidAndNotReleased()
        {
            using (var server = new MirabexServer.MirabexServer(TestContainer.FreePrefix()))
            {
                server.Start();
                var mirabex = new MirabexWebService(server.Prefix);
                var status = mirabex.GetProductKeyStatus("ABCDE-12345");
                Assert.Equal("Invalid", status.productKeyStatus);
                Assert.Null(status.toolID);
                Assert.False(mirabex.ReleaseProductKey("ABCDE-12345"));
            }
            Assert.Null(new MirabexWebService(TestContainer.FreePrefix()).GetProductKeyStatus("ABCDE-12345"));
        }

        [Fact]
        public void AboutScreenShowsNoLicenceAndReleaseAndRenewalAreRefused()
        {
            var about = new AboutSettingsViewModel();
            about.ViewActivatedCommand.Execute(null);
            Assert.Null(about.ProductKey);
            Assert.False(about.IsSubscription);

            about.ReleaseLicenseCommand.Execute(null);
            Assert.False(about.LicenseReleased);
            Assert.Equal(Strings.FailedToReleaseLicense, about.ReleaseLicenseStatusMessage);

            about.NewProductKey = "SHORT";
            about.ExtendLicenseCommand.Execute(null);
            Assert.Equal(Strings.ProductKeyInvalid, about.ExtendLicenseStatusMessage);
            about.NewProductKey = new string('A', about.ProductKeyLength);
            about.NewProductSerialNumber = "12a";
            about.ExtendLicenseCommand.Execute(null);
            Assert.Equal(Strings.SerialNumberInvalid, about.ExtendLicenseStatusMessage);
            about.NewProductSerialNumber = "1234";
            about.ExtendLicenseCommand.Execute(null);
            Assert.False(about.LicenseExtended);
            Assert.Equal(Strings.FailedToExtendLicense, about.ExtendLicenseStatusMessage);
        }

        [Fact]
        public void RegistrationIsNotValid()
        {
            var registration = ServiceLocator.GetService<IDorvodorRegistrationService>();
            Assert.IsType<DorvodorRegistrationService>(registration);
            Assert.False(registration.IsRegistered);
            Assert.False(registration.CheckRegistration);
            Assert.False(registration.ReleaseSoftwareLicenseAndClearKey());
            Assert.NotEqual(0, registration.ProductKeyRenew("ABCDE", 1));
            Assert.Empty(registration.GetUserDetails());
        }

        [Fact]
        public void FleetSeatIsNotVerifiedWhenTheServerCantBeReachedAndNoGraceIsLeft()
        {
            var settings = ServiceLocator.GetService<ISettingsService>();
            Assert.False(new DorvodorFleetService(settings, TestContainer.FreePrefix() + "validate_standard.php").VerifyMachine());
            Assert.False(new TelnezoFleetService(settings, TestContainer.FreePrefix() + "validate_lease.php").VerifyMachineAsync().Result);
        }

        [Fact]
        public void FleetGracePeriodNeverStandsInForAnAcceptance()
        {
            // The offline rule itself: no ISettingsService can be made under Mono (its CompanyLogo is a WPF ImageSource).
            Assert.False(FleetVerification.HoldsOffline(DateTime.MinValue, 1000000));
            Assert.False(FleetVerification.HoldsOffline(DateTime.UtcNow.AddDays(1), 1000000));
            Assert.True(FleetVerification.HoldsOffline(DateTime.UtcNow.AddDays(-1), 30));
        }

        [Fact]
        public void ActivationCodesLeaveEveryApplicationUnactivated()
        {
            var codes = ServiceLocator.GetService<IActivationCodeManagerService>();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
            Assert.True(codes.InitializeDataFile(8, path, "Pocket IQ"));
            Assert.True(codes.CreateModuleDefinition(8, new VehicleApplication(Dorvodor.IQ.Platform.ActivationCodeDecoder.ApplicationId.Paccar, (int)ModuleId.Paccar, "Paccar engines", new Version(1, 0), RegistrationStatus.Unknown, 0, 0, false, "Paccar", "Paccar")));

            Assert.False(codes.Activated);
            var all = codes.GetAllVehicleApplications();
            Assert.Equal("Paccar engines", all.Single(a => a.ModuleId == (int)ModuleId.Paccar).Description);
            Assert.Equal(Enum.GetValues(typeof(ModuleId)).Length - 1, all.Count);
            Assert.All(all, a => Assert.False(a.IsRegistered));
            Assert.True(codes.DeleteDataFile());
        }
    }
}
