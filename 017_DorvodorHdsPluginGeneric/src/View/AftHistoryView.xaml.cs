/*
 * WPF user control tagged with the Aft_History form id; it only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Aft_History)]
	public partial class AftHistoryView : UserControl
	{
		public AftHistoryView()
		{
			this.InitializeComponent();
		}
	}
}
