/*
 * UserControl code-behind; all content and behavior come from its XAML and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.View
{
  public partial class PlaybackDataView : UserControl
  {
    public PlaybackDataView()
    {
      InitializeComponent();
    }
  }
}
