using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel.Settings;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// Vehicle history settings: the sharing option and its registration.
    /// </summary>
    public partial class VehicleHistorySettingsView : UserControl
    {
        public VehicleHistorySettingsView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as VehicleHistorySettingsViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as VehicleHistorySettingsViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
