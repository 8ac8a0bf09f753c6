/*
 * WPF user control tagged with the InjectorCutout form id; it only loads XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.InjectorCutout )]
	public partial class InjectorCutoutView : UserControl
	{
		public InjectorCutoutView()
		{
			this.InitializeComponent();
		}
	}
}
