using System.Globalization;
using System.Security;
using Cyvivia.Common.ReaderSvg;
using Xunit;

// StreamResolver and the TextBlock/TextBox copiers take WPF types (UIElement, Transform) that
// Mono does not have, so only the parts below run here.
public class ReaderSvgTests
{
    class WriterSettings : BaseXamlWriterSettings
    {
    }

    [Fact]
    public void WriterSettingsFormatNumbersToThreeDecimalsByDefault()
    {
        var settings = new WriterSettings();

        Assert.Equal("15.246", string.Format(CultureInfo.InvariantCulture, settings.FullNumberFormatString, 15.24567));
    }

    [Fact]
    public void EmptyNumberFormatStringWritesNumbersUnformatted()
    {
        var settings = new WriterSettings { NumberFormatString = "" };

        Assert.Equal("15.24567", string.Format(CultureInfo.InvariantCulture, settings.FullNumberFormatString, 15.24567));
    }

    [Fact]
    public void LicenceSelfCheckRefusesThisUnsignedBuild()
    {
        Assert.Throws<SecurityException>(() => AssemblyGuard.VerifyAssembly());
    }
}
