/*
 * Code-behind for the view tied to the SHIFT_ADAPT_MONITOR form id; its constructor only loads its
 * XAML.
 */
namespace Dorvodor.Hds.Plugin.Cynono.View
{
    using Base.Entities;

    using System.Windows.Controls;

    [PluginView(CynonoFormID.SHIFT_ADAPT_MONITOR)]
    public partial class ShiftsAdaptsMonitorView : UserControl
    {
        public ShiftsAdaptsMonitorView()
        {
            InitializeComponent();
        }
    }
}
