/*
 * Code-behind for the WPF control tagged with FormId.MFIO; its constructor just loads the XAML
 * markup.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.MFIO)]
    public partial class MFIOView : UserControl
    {
        public MFIOView()
        {
            InitializeComponent();
        }
    }
}
