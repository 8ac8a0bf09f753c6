/*
 * A WPF user control tagged with form id FID_655 whose markup holds no content.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ralvomex.View
{
    [PluginView(FormId.FID_655_Backdoor_Password)]
    public partial class BackdoorPasswordView : UserControl
    {
        public BackdoorPasswordView()
        {
            // Loads the paired XAML, which declares no child elements.
            InitializeComponent();
        }
    }
}
