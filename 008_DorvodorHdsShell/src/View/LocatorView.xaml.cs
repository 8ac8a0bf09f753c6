using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.DataDefinitions;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.View
{
  public partial class LocatorView
  {
  }
}
