using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.DataDefinitions;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.ViewModels;

namespace Dorvodor.Hds.Shell.View
{
  public partial class ComponentListView
  {
  }
}
