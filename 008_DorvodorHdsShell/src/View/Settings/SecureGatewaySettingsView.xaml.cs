using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel.Settings;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// Secure gateway credentials; the password box is not bindable, so its value is passed on here.
    /// </summary>
    public partial class SecureGatewaySettingsView : UserControl
    {
        public SecureGatewaySettingsView()
        {
            InitializeComponent();
        }

        private SecureGatewaySettingsViewModel Vm => DataContext as SecureGatewaySettingsViewModel;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Vm?.ViewActivatedCommand.Execute(null);
            PasswordBox.Password = Vm?.SecureGatewayPassword ?? string.Empty;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e) => Vm?.ViewDeactivatedCommand.Execute(null);

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (Vm != null)
                Vm.SecureGatewayPassword = PasswordBox.Password;
        }
    }
}
