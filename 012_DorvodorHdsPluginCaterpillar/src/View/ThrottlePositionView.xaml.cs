/*
 * Code-behind for the WPF control tagged with FormId.ThrottlePositionSensorForm; its constructor
 * simply loads the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.ThrottlePositionSensorForm)]
    public partial class ThrottlePositionView : UserControl
    {
        public ThrottlePositionView()
        {
            InitializeComponent();
        }
    }
}
