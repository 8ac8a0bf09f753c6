/*
 * WPF user control tagged with the Aft_Maintenance form id; it only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.Aft_Maintenance)]
	public partial class AftMaintenanceView : UserControl
	{
		public AftMaintenanceView()
		{
			this.InitializeComponent();
		}
	}
}
