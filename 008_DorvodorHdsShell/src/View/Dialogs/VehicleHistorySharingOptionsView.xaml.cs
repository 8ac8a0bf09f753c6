using System.Windows;

namespace Dorvodor.Hds.Shell.View.Dialogs
{
    /// <summary>
    /// Registers and verifies the e-mail vehicle history is shared under.
    /// </summary>
    public partial class VehicleHistorySharingOptionsView : Window
    {
        public VehicleHistorySharingOptionsView()
        {
            InitializeComponent();
        }
    }
}
