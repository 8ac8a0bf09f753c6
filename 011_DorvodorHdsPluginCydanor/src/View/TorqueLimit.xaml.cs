/*
 * WPF user control marked as the plugin view for FormId.TorqueLimit; its layout is defined in
 * XAML.
 */
namespace Dorvodor.Hds.Plugin.Cydanor.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows.Controls;

    [PluginView(FormId.TorqueLimit)]
    public partial class TorqueLimit : UserControl
    {
        public TorqueLimit()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
