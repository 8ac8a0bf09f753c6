using Dorvodor.Hds.Shell.ViewModel.Settings;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    public partial class RepairConnectSettingsView : UserControl
    {
        public RepairConnectSettingsViewModel Vm => DataContext as RepairConnectSettingsViewModel;
    }
}
