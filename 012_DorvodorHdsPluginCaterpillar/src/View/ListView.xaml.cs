/*
 * Code-behind for the WPF control tagged with FormId.List; its constructor just loads the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.List)]
    public partial class ListView : UserControl
    {
        public ListView()
        {
            InitializeComponent();
        }
    }
}
