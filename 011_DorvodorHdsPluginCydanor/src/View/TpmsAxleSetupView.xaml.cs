/*
 * WPF user control marked as the plugin view for FormId.AxleNumbers; its layout is defined in
 * XAML.
 */
namespace Dorvodor.Hds.Plugin.Cydanor.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows.Controls;

    [PluginView(FormId.AxleNumbers)]
    public partial class TpmsAxleSetupView : UserControl
    {
        public TpmsAxleSetupView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
