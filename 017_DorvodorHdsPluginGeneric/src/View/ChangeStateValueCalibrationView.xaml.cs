/*
 * WPF user control for the ChangeStateValue_Calibration form id; once loaded, it focuses its value
 * combo box.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.ChangeStateValue_Calibration)]
	public partial class ChangeStateValueCalibrationView : UserControl
	{
		public ChangeStateValueCalibrationView()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Done in Loaded, when the control is in the visual tree and can take focus.
			this.comboBoxValue.Focus();
		}
	}
}
