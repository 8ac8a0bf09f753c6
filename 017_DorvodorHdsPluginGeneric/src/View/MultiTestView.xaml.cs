/*
 * WPF user control tagged with the MultiTest form id; only loads XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.MultiTest )]
	public partial class MultiTestView : UserControl
	{
		public MultiTestView()
		{
			this.InitializeComponent();
		}
	}
}
