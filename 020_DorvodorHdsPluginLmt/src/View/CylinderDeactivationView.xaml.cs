using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    [PluginView(FormId.LMT_CylinderDeactivationTest)]
    public partial class CylinderDeactivationView : UserControl
    {
        public CylinderDeactivationView()
        {
            InitializeComponent();
        }
    }
}
