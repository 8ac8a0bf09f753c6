/*
 * Code-behind for the WPF control tagged with FormId.SensorCalibrationForm; its constructor simply
 * loads the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.SensorCalibrationForm)]
    public partial class SensorCalibrationView : UserControl
    {
        public SensorCalibrationView()
        {
            InitializeComponent();
        }
    }
}
