/*
 * Code-behind that passes web browser navigation events to its data context's navigating command.
 */
using Dorvodor.Hds.Shell.ViewModel.Faults;
using System.Windows;

namespace Dorvodor.Hds.Shell.View.Faults
{
    public partial class RepairConnectMarketingView : BaseView
    {
        public RepairConnectMarketingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when the data context is not that view model type, so navigation then goes
        /// ahead uncancelled.
        /// </summary>
        private void OnNavigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            (DataContext as Dorvodor.Hds.Shell.ViewModel.RepairConnectMarketingViewModel)?.WebBrowserNavigatingCommand.Execute(e);
        }
    }
}
