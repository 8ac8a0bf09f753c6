/*
 * WPF user control tagged with the Procedural_Test form id; it only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Procedural_Test )]
	public partial class ProceduralTestView : UserControl
	{
		public ProceduralTestView()
		{
			this.InitializeComponent();
		}
	}
}
