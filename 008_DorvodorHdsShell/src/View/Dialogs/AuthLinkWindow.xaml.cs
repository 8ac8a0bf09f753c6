using System.Windows;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// The secure gateway sign-in window: starts the gateway session when shown, then Continue signs it.
    /// </summary>
    internal partial class AuthLinkWindow : Window
    {
        public AuthLinkWindow(AuthLinkViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Loaded += (s, e) => viewModel.LoadWindowCommand.Execute(null);
        }
    }
}
