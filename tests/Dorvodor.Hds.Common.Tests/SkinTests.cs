using System.Collections;
using System.Linq;
using System.Resources;
using Dorvodor.Hds.Common.Models;
using Xunit;

namespace Dorvodor.Hds.Common.Tests
{
    public class SkinTests
    {
        [Fact]
        public void Plugin_skin_is_compiled_under_the_name_its_callers_load()
        {
            // Callers load /Dorvodor.Hds.Common;component/Skins/PluginSkin.xaml, which WPF looks up as skins/pluginskin.baml.
            using (var stream = typeof(DatapointModel).Assembly.GetManifestResourceStream("Dorvodor.Hds.Common.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                Assert.Contains("skins/pluginskin.baml", reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
            }
        }
    }
}
