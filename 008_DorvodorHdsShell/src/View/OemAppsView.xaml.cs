using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The OEM application groups as buttons: those for the connected vehicle, then all.
    /// </summary>
    public partial class OemAppsView : UserControl
    {
        public OemAppsView()
        {
            InitializeComponent();
        }
    }
}
