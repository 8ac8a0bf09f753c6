/*
 * Tags the control with its form id and loads its XAML markup when constructed.
 */
namespace Dorvodor.Hds.Plugin.RenroZa.View;
using Dorvodor.Hds.Plugin.Base.Entities;

[PluginView(FormId.ProceduralTest)]
public partial class ProceduralTestView
{
    public ProceduralTestView()
    {
        this.InitializeComponent();
    }
}
