/*
 * Code-behind for the WPF control tagged with FormId.EngineRatingForm; its constructor just loads
 * the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar.View
{
    [PluginView(FormId.EngineRatingForm)]
    public partial class EngineRatingView : UserControl
    {
        public EngineRatingView()
        {
            InitializeComponent();
        }
    }
}
