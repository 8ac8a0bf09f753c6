/*
 * A WPF user control tagged with form id FID_668 whose markup holds no content.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ralvomex.View
{
    [PluginView(FormId.FID_668_Outputs_Functional_Test)]
    public partial class OutputsTestView : UserControl
    {
        public OutputsTestView()
        {
            // Loads the paired XAML, which declares no child elements.
            InitializeComponent();
        }
    }
}
