/*
 * Five palette colours; every read returns a new array, so changing one caller's array never
 * affects another's.
 */
using System.Windows.Media;

internal static class ThemeColors
{
    public static Color[] ColorPalette => new Color[] {
        Colors.RoyalBlue,
        Colors.MediumSeaGreen,
        Colors.MediumPurple,
        Colors.Goldenrod,
        Colors.Chocolate
    };
}
