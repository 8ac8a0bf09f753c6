/*
 * Code-behind for the WPF gauge control registered under FormId.GaugeForm; construction only loads
 * its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;


namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.GaugeForm)]
    public partial class GaugeView : UserControl
    {
        public GaugeView()
        {
            InitializeComponent();
        }
    }
}
