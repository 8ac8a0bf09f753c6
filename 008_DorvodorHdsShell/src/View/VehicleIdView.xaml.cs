using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    public partial class VehicleIdView : UserControl
    {
        public VehicleIdView()
        {
            InitializeComponent();
        }
    }
}
