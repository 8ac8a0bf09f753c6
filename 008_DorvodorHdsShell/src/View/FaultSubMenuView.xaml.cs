/*
 * UserControl code-behind whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
  public partial class FaultSubMenuView : UserControl
  {
    public FaultSubMenuView()
    {
      InitializeComponent();
    }
  }
}
