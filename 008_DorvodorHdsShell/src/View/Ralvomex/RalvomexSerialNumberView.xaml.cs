/*
 * Window code-behind whose constructor only loads the XAML; everything else comes from markup and
 * the bound data context.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services.Ralvomex;

namespace Dorvodor.Hds.Shell.View.Ralvomex
{
  public partial class RalvomexSerialNumberView : Window
  {
    public RalvomexSerialNumberView()
    {
      InitializeComponent();
    }
  }
}
