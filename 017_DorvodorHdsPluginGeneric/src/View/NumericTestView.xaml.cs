/*
 * WPF user control tagged with the Numeric_Test form id; construction only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Numeric_Test )]
	public partial class NumericTestView : UserControl
	{
		public NumericTestView()
		{
			this.InitializeComponent();
		}
	}
}
