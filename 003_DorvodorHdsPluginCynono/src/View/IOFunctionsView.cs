/*
 * Code-behind for the view tied to the IO_FUNCTIONS form id; it only loads its XAML.
 */
namespace Dorvodor.Hds.Plugin.Cynono.View
{
    using System.Windows.Controls;
    using Base.Entities;

    [PluginView(CynonoFormID.IO_FUNCTIONS)]
    public partial class IOFunctionsView : UserControl
    {
        public IOFunctionsView()
        {
            InitializeComponent();
        }
    }
}
