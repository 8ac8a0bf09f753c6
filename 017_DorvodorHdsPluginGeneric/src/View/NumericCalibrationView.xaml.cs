/*
 * WPF user control for the Numeric_Calibration form id; once loaded, it focuses its value text
 * box.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.Numeric_Calibration)]
	public partial class NumericCalibrationView : UserControl
	{
		public NumericCalibrationView()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Set in Loaded, since focus cannot go to an unshown control.
			textBoxValue.Focus();
		}
	}
}
