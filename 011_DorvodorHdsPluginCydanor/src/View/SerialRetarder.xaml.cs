/*
 * WPF user control marked as the plugin view for FormId.SerialProtocol; its layout is defined in
 * XAML.
 */
namespace Dorvodor.Hds.Plugin.Cydanor.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows.Controls;

    [PluginView(FormId.SerialProtocol)]
    public partial class SerialRetarder : UserControl
    {
        public SerialRetarder()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
