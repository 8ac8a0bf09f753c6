/*
 * Code-behind for the view tied to the GEN5_OUTPUT form id; it only loads its XAML.
 */
namespace Dorvodor.Hds.Plugin.Cynono.View
{
    using System.Windows.Controls;
    using Base.Entities;

    [PluginView(CynonoFormID.GEN5_OUTPUT)]
    public partial class OutputsGen5View : UserControl
    {
        public OutputsGen5View()
        {
            InitializeComponent();
        }
    }
}
