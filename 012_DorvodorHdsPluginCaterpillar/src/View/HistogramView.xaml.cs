/*
 * Code-behind for the WPF control tagged with FormId.HistogramForm; its constructor simply loads
 * the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.HistogramForm)]
    public partial class HistogramView : UserControl
    {
        public HistogramView()
        {
            InitializeComponent();
        }
    }
}
