/*
 * WPF user control tagged with the Enumerated_Test form id; construction only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Enumerated_Test )]
	public partial class EnumeratedTestView : UserControl
	{
		public EnumeratedTestView()
		{
			this.InitializeComponent();
		}
	}
}
