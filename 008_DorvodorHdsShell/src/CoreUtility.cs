using System.ComponentModel;
using System.Windows;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// Whether the code runs in a XAML designer rather than in the shell.
    /// </summary>
    internal static class CoreUtility
    {
        public static bool IsDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }
}
