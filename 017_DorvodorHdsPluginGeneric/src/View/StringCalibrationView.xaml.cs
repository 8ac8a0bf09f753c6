/*
 * WPF user control for the String_Calibration form id; once loaded, it focuses its new-value text
 * box.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.String_Calibration)]
	public partial class StringCalibrationView : UserControl
	{
		public StringCalibrationView()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Set in Loaded, since focus cannot go to an unshown control.
			textBoxNewValue.Focus();
		}
	}
}
