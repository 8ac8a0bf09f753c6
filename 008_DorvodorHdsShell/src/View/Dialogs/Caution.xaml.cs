using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// The caution dialog: its OK continues, its Cancel stops.
    /// </summary>
    public partial class Caution : Window
    {
        public Caution()
        {
            InitializeComponent();
        }

        public Caution(CautionScreenViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
