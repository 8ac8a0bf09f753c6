using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    public class OkCancelDialog : Window
    {
        internal System.Windows.Controls.Button OKButton;
        internal System.Windows.Controls.Button CancelButton;
        /// <summary>
        /// Set once the XAML has been loaded, so the content loads only once.
        /// </summary>
        private bool _contentLoaded;
    }
}
