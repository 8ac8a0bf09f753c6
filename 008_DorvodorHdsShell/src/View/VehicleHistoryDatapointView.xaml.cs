using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The life and trip data of a vehicle history entry.
    /// </summary>
    public partial class VehicleHistoryDatapointView : UserControl
    {
        public VehicleHistoryDatapointView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as VehicleHistoryDatapointViewModel)?.ViewActivatedCommand.Execute(null);
        }
    }
}
