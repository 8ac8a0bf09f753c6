/*
 * Code-behind for TrialsView, whose constructor only builds the XAML-defined content.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.View
{
  public partial class TrialsView
  {
    public TrialsView()
    {
      InitializeComponent();
    }
  }
}
