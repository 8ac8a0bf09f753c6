/*
 * Window code-behind; the constructor only loads the XAML, so behavior comes from markup.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace Dorvodor.Hds.Shell.View.Ralvomex
{
  public partial class RalvomexProductKeySelectView : Window
  {
    public RalvomexProductKeySelectView()
    {
      InitializeComponent();
    }
  }
}
