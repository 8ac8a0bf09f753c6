using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// A message with one link, opened in the system browser.
    /// </summary>
    public partial class HyperlinkMessageView : Window
    {
        public HyperlinkMessageView()
        {
            InitializeComponent();
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
