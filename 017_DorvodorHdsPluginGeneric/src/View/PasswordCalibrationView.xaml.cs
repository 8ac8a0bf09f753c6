/*
 * WPF user control tagged with the Password_Calibration form id; construction only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.Password_Calibration )]
	public partial class PasswordCalibrationView : UserControl
	{
		public PasswordCalibrationView()
		{
			this.InitializeComponent();
		}
	}
}
