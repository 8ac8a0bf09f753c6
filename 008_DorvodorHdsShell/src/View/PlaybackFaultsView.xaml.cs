/*
 * UserControl code-behind whose constructor only calls InitializeComponent and does nothing else.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.View
{
  public partial class PlaybackFaultsView : UserControl
  {
    public PlaybackFaultsView()
    {
      InitializeComponent();
    }
  }
}
