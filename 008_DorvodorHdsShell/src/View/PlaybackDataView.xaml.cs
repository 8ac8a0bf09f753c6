using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModels;

namespace Dorvodor.Hds.Shell.View
{
  public partial class PlaybackDataView : UserControl
  {
  }
}
