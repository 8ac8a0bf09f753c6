using System.IO;
using Xunit;

namespace Dorvodor.Hds.Common.Tests
{
    public class SettingsTests
    {
        static string WriteSettings(string folder)
        {
            string path = Path.Combine(folder, "settings.config");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"CompanyName\" value=\"Acme\" /></appSettings></configuration>");
            return path;
        }

        [Fact]
        public void Reader_opens_the_named_file_as_a_configuration()
        {
            var reader = new CustomConfigurationFileReader(WriteSettings(Path.GetTempPath()));

            Assert.Equal("Acme", reader.Config.AppSettings.Settings["CompanyName"].Value);
        }
    }
}
