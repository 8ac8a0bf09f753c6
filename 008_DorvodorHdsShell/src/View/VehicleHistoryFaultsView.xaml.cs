using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The faults of a vehicle history component; a selected fault opens its details.
    /// </summary>
    public partial class VehicleHistoryFaultsView : UserControl
    {
        public VehicleHistoryFaultsView()
        {
            InitializeComponent();
        }
    }
}
