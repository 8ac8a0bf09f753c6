using System.Windows.Media;

namespace Dorvodor.Hds.Shell.UIElements
{
    /// <summary>
    /// The shell's colours for fault rows and headers.
    /// </summary>
    public static class UIProperties
    {
        public static ColorScheme ColorScheme { get; } = new ColorScheme();
    }

    public class ColorScheme
    {
        public Color HeaderBackground { get; set; } = Colors.LightGray;

        public Color ActiveText { get; set; } = Colors.Black;

        public Color InactiveText { get; set; } = Colors.Gray;
    }
}
