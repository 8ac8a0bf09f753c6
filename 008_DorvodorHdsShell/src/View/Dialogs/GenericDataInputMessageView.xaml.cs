using System.Windows;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// Asks the user for the text, password or selection an xVDS script requests.
    /// </summary>
    public partial class GenericDataInputMessageView : Window
    {
        public GenericDataInputMessageView()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ViewModel.GenericDataInputMessageViewModel)DataContext).Password = ((System.Windows.Controls.PasswordBox)sender).Password;
        }
    }
}
