/*
 * WPF user control tagged with the ActionCalibration form id; construction only loads the XAML it
 * declares.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.ActionCalibration)]
	public partial class ActionCalibrationView : UserControl
	{
		public ActionCalibrationView()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
		}
	}
}
