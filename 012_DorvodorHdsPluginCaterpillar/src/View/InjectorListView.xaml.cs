/*
 * Code-behind for the WPF control tagged with FormId.InjectorListForm; its constructor simply
 * loads the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.InjectorListForm)]
    public partial class InjectorListView : UserControl
    {
        public InjectorListView()
        {
            InitializeComponent();
        }
    }
}
