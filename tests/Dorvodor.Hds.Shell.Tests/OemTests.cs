using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Countly;
using Dorvodor.Hds.Shell.Services.Ralvomex;
using Dorvodor.Rp1210Api;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The adapter choice, the LMT tree, the Ralvomex configuration and analytics. The OEM application classes
    /// hold WPF images, which Mono cannot load, so they are not run here.
    /// </summary>
    public class OemTests
    {
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private class Protocol : IProtocolInfo { public string Name { get; set; } public short[] DeviceIds { get; set; } }

        private class Device : IDeviceInfo { public short DeviceId { get; set; } public string Name { get; set; } public string Description { get; set; } }

        [Fact]
        public void AdapterChoiceIsKeptPerImplementationAndProtocol()
        {
            var file = TempFile();
            var writer = new AppConfigReaderWriter(file);
            Assert.True(writer.SetDefaultImplementation("NULN2R32"));
            Assert.True(writer.SetDeviceIds("NULN2R32", new IProtocolInfo[] { new Protocol { Name = "J1939" }, new Protocol { Name = "J1708" } }, new Device { DeviceId = 3 }));

            var reader = new AppConfigReaderWriter(file);
            Assert.Equal("NULN2R32", reader.GetDefaultImplementation());
            Assert.Equal(3, reader.GetDeviceId("NULN2R32", "J1708"));
            Assert.Equal(-1, reader.GetDeviceId("OTHER", "J1939"));
            Assert.True(reader.DeleteSection("NULN2R32"));
            Assert.Equal(-1, reader.GetDeviceId("NULN2R32", "J1939"));
            Assert.Equal("NULN2R32", reader.GetDefaultImplementation());
        }

        [Fact]
        public void LmtConfigurationReadsTheTree()
        {
            var file = TempFile();
            File.WriteAllText(file, "<Configuration ChildNodeName=\"Make\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<Item xsi:type=\"Category\" Description=\"Trucks\"><Item xsi:type=\"Vehicle\" Description=\"T1\"><Item Description=\"Engine\" ModuleId=\"6\" /></Item></Item></Configuration>");

            var root = new LmtConfigService(file).ReadConfiguration();

            var trucks = (ILmtConfigCategory)root.Items.Single();
            Assert.Equal("Trucks", trucks.Description);
            Assert.Equal("Engine", ((ILmtConfigVehicle)trucks.Items.Single()).Modules.Single().Description);
        }

        [Fact]
        public void LmtModuleWithoutIdOrChannelReadsTheirDefaults()
        {
            var file = TempFile();
            File.WriteAllText(file, "<Configuration ChildNodeName=\"Make\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<Item xsi:type=\"Vehicle\" Description=\"T1\"><Item Description=\"Engine\" /></Item></Configuration>");

            var module = ((ILmtConfigVehicle)new LmtConfigService(file).ReadConfiguration().Items.Single()).Modules.Single();

            Assert.Equal(6, module.ModuleId);
            Assert.Equal(1, module.CanChannel);
        }

        [Fact]
        public void RalvomexConfigurationIsSavedAndLoaded()
        {
            var file = Path.Combine(TempFile(), "RalvomexConfig.xml");
            var service = new RalvomexConfigurationService(file);
            service.Load();
            Assert.False(service.IsRalvomexConfig());
            bool saved = false;
            service.Saved += (s, e) => saved = true;
            service.Config.SuiteId = "S1";
            service.Config.UserEnteredSerialNumber = "SN-1";
            service.Config.Licenses = new[] { new RalvomexLicense { ProductNumber = "P1", ProductKey = "K1" } };
            service.Save();
            Assert.True(saved);

            var loaded = new RalvomexConfigurationService(file);
            loaded.Load();
            Assert.True(loaded.IsRalvomexConfig());
            Assert.Equal("K1", loaded.Config.Licenses.Single().ProductKey);
        }

        [Fact]
        public void AnalyticsStartSendsTheAppStartEvent()
        {
            AnalyticsServer.Start();
            Assert.True(AnalyticsServer.Received("/i", "AppStart"));
            Assert.True(CountlyService.IsInitialized);
        }
    }
}
