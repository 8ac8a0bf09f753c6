/*
 * Code-behind for the WPF control tagged with FormId.InectorActuatorPressureForm; its constructor
 * just loads the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.InectorActuatorPressureForm)]
    public partial class InjectorActuatorPressureView : UserControl
    {
        public InjectorActuatorPressureView()
        {
            InitializeComponent();
        }
    }
}
