using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View
{
  public partial class ComponentListView
  {
  }
}
