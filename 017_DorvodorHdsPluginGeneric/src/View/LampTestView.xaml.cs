/*
 * WPF user control tagged with the LampTest form id; only loads XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.LampTest )]
	public partial class LampTestView : UserControl
	{
		public LampTestView()
		{
			this.InitializeComponent();
		}
	}
}
