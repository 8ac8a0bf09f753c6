/*
 * Window code-behind that passes its load, activation and deactivation events to matching
 * view-model commands, each with a null parameter.
 */
using System.Windows;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
  public partial class RalvomexOemAppsView : Window
  {
    public RalvomexOemAppsView()
    {
      InitializeComponent();
      Loaded += (s, e) => ViewModel.LoadWindowCommand.Execute(null);
      Activated += (s, e) => ViewModel.WindowActivatedCommand.Execute(null);
      Deactivated += (s, e) => ViewModel.WindowDeactivatedCommand.Execute(null);
    }

    /// <summary>
    /// Read at each event; a null or other-typed DataContext makes that event's handler throw.
    /// </summary>
    private RalvomexOemAppsViewModel ViewModel => (RalvomexOemAppsViewModel)DataContext;
  }
}
