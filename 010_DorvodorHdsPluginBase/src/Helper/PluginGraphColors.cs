/*
 * Supplies a fixed palette of ten graph colours. Each read returns a new array, so a caller that
 * changes its copy does not affect other callers.
 */
using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Base.Helper
{
    public static class PluginGraphColors
    {
        public static Color[] ColorList
        {
            get
            {
                return new Color[]
                {
                    Colors.Red,
                    Colors.Green,
                    Colors.Blue,
                    Colors.Orange,
                    Colors.Cyan,
                    Colors.Magenta,
                    Colors.Yellow,
                    Colors.CadetBlue,
                    Colors.Lime,
                    Colors.OrangeRed
                };
            }
        }
    }
}
