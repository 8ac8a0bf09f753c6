/*
 * WPF user control marked as the plugin view for FormId.CydanorOAMOutputs; its layout is defined
 * in XAML.
 */
namespace Dorvodor.Hds.Plugin.Cydanor.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows.Controls;

    [PluginView(FormId.CydanorOAMOutputs)]
    public partial class CydanorOutputs : UserControl
    {
        public CydanorOutputs()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
