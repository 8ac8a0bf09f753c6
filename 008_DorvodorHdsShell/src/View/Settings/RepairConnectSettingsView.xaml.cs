/*
 * Code-behind that links a settings view's lifetime and password box to its view model: loading
 * reloads stored credentials and copies the password in, edits flow back, and unloading saves.
 */
using Dorvodor.Hds.Shell.ViewModel.Settings;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    public partial class RepairConnectSettingsView : UserControl
    {
        public RepairConnectSettingsViewModel Vm => DataContext as RepairConnectSettingsViewModel;

        public RepairConnectSettingsView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Activation must run first, so the password copied below is the one just reloaded
            // from settings.
            Vm?.ViewActivatedCommand.Execute(null);
            PasswordBox.Password = Vm?.RepairConnectPassword ?? string.Empty;
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e) => Vm?.ViewDeactivatedCommand.Execute(null);

        private void OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Vm != null)
                Vm.RepairConnectPassword = PasswordBox.Password;
        }
    }
}
