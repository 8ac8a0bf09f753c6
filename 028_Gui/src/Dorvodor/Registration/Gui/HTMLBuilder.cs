/*
 * Holds static, read-only strings for blank HTML and a background colour.
 */
namespace Dorvodor.Registration.Gui
{
    internal class HTMLBuilder
    {
        public static string BlankHTML { get; }
        
        private static string BackgroundColor { get; }
    }
}
