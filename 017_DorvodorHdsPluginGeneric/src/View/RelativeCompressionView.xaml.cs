/*
 * WPF user control tagged with the Relative_Compression form id; construction only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Relative_Compression )]
	public partial class RelativeCompressionView : UserControl
	{
		public RelativeCompressionView()
		{
			this.InitializeComponent();
		}
	}
}
