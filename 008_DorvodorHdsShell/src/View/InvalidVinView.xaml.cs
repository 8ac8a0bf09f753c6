/*
 * Code-behind for the invalid-VIN window that turns its Loaded and Closing events into calls of
 * the view model's commands.
 */
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Interaction logic for InvalidVinView.xaml
    /// </summary>
    public partial class InvalidVinView : GenericWindow
    {
        private InvalidVinViewModel ViewModel
        {
            // DataContext must already hold an InvalidVinViewModel when these events fire; if it
            // is null the command call throws, and any other type fails the cast.
            get { return (InvalidVinViewModel)DataContext; }
        }        

        public InvalidVinView()
        {
            InitializeComponent();
            Loaded += (s, e) => ViewModel.LoadWindowCommand.Execute(null);
            // The CancelEventArgs is passed to the command, so setting Cancel on it keeps the
            // window open.
            Closing += (s, e) => ViewModel.ClosingWindowCommand.Execute(e);
        }
    }
}
