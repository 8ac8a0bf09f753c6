using System;
using System.IO;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Registration.Api;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The update check as the shell's registration service sets it up, against the software-update stand-in (stubs/Registration).
    /// </summary>
    [Collection("Shell")]
    public class UpdateCheckTests
    {
        static UpdateCheckTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void RegistrationServiceSetsUpTheUpdateCheck()
        {
            string prefix = TestContainer.FreePrefix();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            using (var server = new RegistrationServer.RegistrationServer(prefix, Path.Combine(folder, "updates.xml"), folder))
            {
                server.Start();
                Settings.Default["SoftwareUpdateServiceUrl"] = prefix + "Software.asmx";
                ServiceLocator.GetService<IDorvodorRegistrationService>().Initialize(Settings.Default.RegistrationApplicationId, typeof(Settings).Assembly.GetName().Version); // as App.OnStartup does, with the shell's own version

                UpdateResults results = SoftwareUpdateAccess.Instance.CheckForUpdates(true);
                Assert.Equal(UpdateResultCode.Success, results.ResultCode);
                Assert.Equal(new Version(1, 1, 0, 0), results.Update.Version);
            }
        }
    }
}
