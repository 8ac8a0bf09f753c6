using System.Windows.Controls;
using Dorvodor.Hds.Shell.DataDefinitions;
using Dorvodor.Hds.Shell.ViewModels;

namespace Dorvodor.Hds.Shell.View
{
  public partial class FaultSubMenuView : UserControl
  {
  }
}
