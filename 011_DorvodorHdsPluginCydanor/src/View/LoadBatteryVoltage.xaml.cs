/*
 * WPF user control marked as the plugin view for FormId.LoadBatteryVoltage; its layout is defined
 * in XAML.
 */
namespace Dorvodor.Hds.Plugin.Cydanor.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows.Controls;

    [PluginView(FormId.LoadBatteryVoltage)]
    public partial class LoadBatteryVoltage : UserControl
    {
        public LoadBatteryVoltage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
