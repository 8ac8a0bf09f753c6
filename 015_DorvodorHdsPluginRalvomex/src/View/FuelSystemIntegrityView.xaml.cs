/*
 * A WPF user control tagged with form id FID_696 whose markup holds no content.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ralvomex.View
{
    [PluginView(FormId.FID_696_Fuel_System_Integrity_Monitoring)]
    public partial class FuelSystemIntegrityView : UserControl
    {
        public FuelSystemIntegrityView()
        {
            // Loads the paired XAML, which declares no child elements.
            InitializeComponent();
        }
    }
}
