/*
 * WPF user control for the Enumerated_Calibration form id; once loaded, it focuses its value combo
 * box.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.Enumerated_Calibration)]
	public partial class EnumeratedCalibrationView : UserControl
	{
		public EnumeratedCalibrationView()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Set in Loaded, since focus cannot go to a control not yet shown.
			comboBoxValue.Focus();
		}
	}
}
