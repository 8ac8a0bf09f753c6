/*
 * UserControl code-behind whose constructor only calls InitializeComponent, leaving content and
 * behavior to the XAML and its data context.
 */
using System.Windows.Controls;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View
{
  public partial class PlaybackGraphView : UserControl
  {
    public PlaybackGraphView()
    {
      InitializeComponent();
    }
  }
}
