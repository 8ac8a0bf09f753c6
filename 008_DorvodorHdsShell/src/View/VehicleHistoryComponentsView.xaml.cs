using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The components of a vehicle history entry, with their details and faults.
    /// </summary>
    public partial class VehicleHistoryComponentsView : UserControl
    {
        public VehicleHistoryComponentsView()
        {
            InitializeComponent();
        }
    }
}
