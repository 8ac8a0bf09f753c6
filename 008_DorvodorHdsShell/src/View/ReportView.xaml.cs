using Dorvodor.Hds.Shell.ViewModel;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The diagnostic report of the connected vehicle in the report viewer, with its filters and CSV export.
    /// </summary>
    public partial class ReportView : UserControl
    {
        public ReportViewModel Vm => DataContext as ReportViewModel;

        public ReportView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) => Vm?.LoadWindowCommand.Execute(null);

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e) => Vm?.UnloadWindowCommand.Execute(null);
    }
}
