/*
 * WPF user control tagged with the Gear_Command form id; only loads XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Gear_Command )]
	public partial class GearCommand : UserControl
	{
		public GearCommand()
		{
			this.InitializeComponent();
		}
	}
}
