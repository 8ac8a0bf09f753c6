using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Lets the user pick the fault-code protocol of the identified vehicle.
    /// </summary>
    public partial class ProtocolSelectionView : UserControl
    {
        public ProtocolSelectionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) => (DataContext as ProtocolSelectionViewModel)?.ViewActivatedCommand.Execute(null);
    }
}
