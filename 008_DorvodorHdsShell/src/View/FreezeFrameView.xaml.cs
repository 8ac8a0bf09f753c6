/*
 * UserControl code-behind; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.View
{
  public partial class FreezeFrameView : UserControl
  {
    public FreezeFrameView()
    {
      InitializeComponent();
    }
  }
}
