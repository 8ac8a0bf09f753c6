/*
 * A user control with no logic of its own, marked with FormId.SensorOrientation through the
 * PluginView attribute; its XAML declares no content.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.MirabexAir.View
{
    /// <summary>
    /// Interaction logic for SensorOrientationView.xaml
    /// </summary>
    [PluginView(FormId.SensorOrientation)]
    public partial class SensorOrientationView : UserControl
    {
        public SensorOrientationView()
        {
            InitializeComponent();
        }
    }
}
