/*
 * Code-behind for the view tied to the RESET_TRANS_HEALTH_MONITOR form id; its constructor only
 * loads its XAML.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Cynono.View
{
    [PluginView(CynonoFormID.RESET_TRANS_HEALTH_MONITOR)]
    public partial class ResetTransHealthMonitorView : UserControl
    {
        public ResetTransHealthMonitorView()
        {
            InitializeComponent();
        }
    }
}
