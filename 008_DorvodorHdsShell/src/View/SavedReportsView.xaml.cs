/*
 * UserControl code-behind whose constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Common;

namespace Dorvodor.Hds.Shell.View
{
  public partial class SavedReportsView : UserControl
  {
    public SavedReportsView()
    {
      InitializeComponent();
    }
  }
}
