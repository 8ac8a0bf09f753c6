using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// Shows an HTML message; links open in the system browser when the view model asks for it.
    /// </summary>
    public partial class HtmlMessageBoxView : Window
    {
        public HtmlMessageBoxView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) => browser.NavigateToString(ViewModel?.DisplayHtml ?? string.Empty);
        }

        private HtmlMessageBoxViewModel ViewModel => DataContext as HtmlMessageBoxViewModel;

        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri != null && ViewModel != null && ViewModel.OpenLinksExternally)
            {
                e.Cancel = true;
                Process.Start(e.Uri.AbsoluteUri);
            }
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
