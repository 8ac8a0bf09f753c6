/*
 * Code-behind for the WPF control tagged with FormId.TimingForm; its constructor simply loads the
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.TimingForm)]
    public partial class TimingView : UserControl
    {
        public TimingView()
        {
            InitializeComponent();
        }
    }
}
