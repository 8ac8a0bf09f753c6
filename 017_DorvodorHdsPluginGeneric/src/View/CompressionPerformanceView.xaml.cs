/*
 * WPF user control tagged with the Compression_Performance form id; it only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Compression_Performance )]
	public partial class CompressionPerformanceView : UserControl
	{
		public CompressionPerformanceView()
		{
			this.InitializeComponent();
		}
	}
}
